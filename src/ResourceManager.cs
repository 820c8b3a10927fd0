using System;
using System.Collections;
using System.Collections.Generic;
using JellyTools;
using UnityEngine;

/// <summary>
/// The islands' resources: which island versions the server's world has, the player's island and the map islands
/// loaded before the game starts, the other islands loaded in the background once it runs, and the island names.
/// Islands whose bundles aren't served from an island bundles address come with the build.
/// </summary>
public class ResourceManager
{
    private const string ISLAND_NAME_TERM_FORMAT = "IslandName{0}";
    private const string ISLAND_BUNDLE_URL_FORMAT = "{0}island{1}_v{2}.unity3d";

    private int[] _worldVersions = new int[0];
    private int _versionsSum;
    private readonly HashSet<int> _loadedIslands = new HashSet<int>();

    /// <summary>
    /// Loads the player's island (level) and the islands next to it on the map, then calls onLoaded.
    /// </summary>
    public void PlayerIslandAndMapIslands(int[] worldVersions, int playerIslandLevel, int versionsSum, Action onLoaded)
    {
        _worldVersions = worldVersions ?? new int[0];
        _versionsSum = versionsSum;
        _loadedIslands.Clear();

        var islandsToLoad = new List<int>();
        for (int level = Mathf.Max(1, playerIslandLevel - 1); level <= Mathf.Min(_worldVersions.Length, playerIslandLevel + 1); level++)
        {
            islandsToLoad.Add(level);
        }
        if (!islandsToLoad.Contains(playerIslandLevel))
        {
            islandsToLoad.Add(playerIslandLevel);
        }

        Debugger.Log(string.Format("ResourceManager: loading island {0} and its map islands ({1} islands in the world, versions sum {2})", playerIslandLevel, _worldVersions.Length, versionsSum));
        JellyServiceLocator.CoroutineService.StartCoroutine(LoadIslands(islandsToLoad, onLoaded));
    }

    /// <summary>
    /// Loads every island of the world not yet loaded.
    /// </summary>
    public IEnumerator LoadAllIslands()
    {
        var islandsToLoad = new List<int>();
        for (int level = 1; level <= _worldVersions.Length; level++)
        {
            islandsToLoad.Add(level);
        }

        yield return LoadIslands(islandsToLoad, null);

        Debugger.Log("ResourceManager: all islands loaded");
    }

    public string GetIslandName(int islandLevel)
    {
        return I2.Loc.ScriptLocalization.Get(string.Format(ISLAND_NAME_TERM_FORMAT, islandLevel));
    }

    private IEnumerator LoadIslands(List<int> islandLevels, Action onLoaded)
    {
        foreach (int level in islandLevels)
        {
            if (_loadedIslands.Contains(level))
            {
                continue;
            }

            yield return LoadIsland(level);
        }

        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    private IEnumerator LoadIsland(int islandLevel)
    {
        string bundlesAddress = JellyServiceLocator.GameConfig.IslandBundlesAddress;
        if (!string.IsNullOrEmpty(bundlesAddress) && islandLevel >= 1 && islandLevel <= _worldVersions.Length)
        {
            string url = string.Format(ISLAND_BUNDLE_URL_FORMAT, bundlesAddress, islandLevel, _worldVersions[islandLevel - 1]);
            var request = UnityEngine.Networking.UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                Debugger.Log("ResourceManager: couldn't load island bundle " + url + ": " + request.error, Debugger.LogLevelType.Warn);
            }
            request.Dispose();
        }
        else
        {
            // the island comes with the build
            yield return null;
        }

        _loadedIslands.Add(islandLevel);
    }
}
