using Assets.Scripts.Web_Service.ServerObjects;
using System;
using System.Collections;
using JellyTools;
using UnityEngine;

/// <summary>
/// The islands of the game screen: the player's own island (built from the server's image of it) and the island
/// attacked or viewed, the sea waves, and the island shop's prices.
/// </summary>
public class IslandManager : JellySingleton<IslandManager, IslandManager>
{
    public Island PlayerIsland;
    public Island AttackIsland;
    public ParticleSystem Waves;

    public IslandShopPrices ShopPrices { get; private set; }

    public bool DidFinishMaxIsland
    {
        get { return PlayerIsland != null && PlayerIsland.CurrentLevel >= Island.MaxIslandLevel; }
    }

    public void InitializePlayerIsland(PlayerIsland island, Action onReady)
    {
        PlayerIsland.Type = Island.IslandType.MyIsland;
        StartCoroutine(PlayerIsland.SetItems(island, onReady));
        Debugger.Log("IslandManager player island level " + (island != null ? island.Level : 0));
    }

    public IEnumerator UpdatePlayerIsland(PlayerIsland island, Action onReady)
    {
        yield return StartCoroutine(PlayerIsland.SetItems(island, onReady));
        PlayerIsland.ShowFlag();
    }

    public void UpdateShopPrices(IslandShopPrices prices)
    {
        ShopPrices = prices;
    }

    // The camera reached the steal screen
    public void OnReachedSteal()
    {
        AttackIsland.gameObject.SetActive(false);
        if (Waves != null)
        {
            Waves.Play();
        }
    }
}
