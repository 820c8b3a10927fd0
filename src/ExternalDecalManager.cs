/*
 * A coroutine that downloads a decals asset bundle and instantiates its prefabs under named anchor
 * objects in the scene. LoadDecals reads the bundle name and version from the login dynamic
 * parameters, asks a DlcManager for the package, and polls each frame until the callback sets a
 * flag. onComplete runs after placement, after a failed load, or at once when there is nothing to
 * load. The nested URL builder forms the download address.
 */
using System;
using System.Collections;
using JellyTools;
using JellyTools.DownloadableContent;
using JellyTools.DownloadableContent.Data;
using JellyTools.DownloadableContent.Interfaces;
using PirateKings.Assets.Scripts.Managers.AssetBundleManagment.DecalsAssetBundlePackages;
using UnityEngine;

/// <summary>
/// Seasonal decorations ("decals") of the game screen, downloaded as an asset bundle named by the server
/// (dynamic parameters DecalsBundleName/DecalsBundleVersion) from the configured decals address. Each decal of the
/// bundle is put under its anchor in the scene (the object named "ButtonDecalAnchor", "IslandDecalAnchor",
/// "CameraDecalAnchor", "WheelDecalAnchor", "DailyDecalAnchor"). With no decals bundle, nothing is loaded.
/// </summary>
public static class ExternalDecalManager
{
    private const string DECALS_BUNDLE_NAME_PARAMETER = "DecalsBundleName";
    private const string DECALS_BUNDLE_VERSION_PARAMETER = "DecalsBundleVersion";
    private const string REMOTE_ASSET_BUNDLES_URL_FORMAT = "{0}{1}/{2}.unity3d";
    private const float DEFAULT_TIMEOUT = 5f;

    public static IEnumerator LoadDecals(Action onComplete)
    {
        string bundleName = LoginResponseContainer.LoginResponse.GetDynamicParameterByName(DECALS_BUNDLE_NAME_PARAMETER, string.Empty);
        string serverUrl = JellyServiceLocator.GameConfig.DecalsBundlesAddress;

        // An empty bundle name or empty address means there are no decals. The callback still runs
        // so the caller's flow continues.
        if (string.IsNullOrEmpty(bundleName) || string.IsNullOrEmpty(serverUrl))
        {
            SafeComplete(onComplete);
            yield break;
        }

        int bundleVersion;
        // TryParse leaves bundleVersion at 0 when the parameter is not a number.
        int.TryParse(LoginResponseContainer.LoginResponse.GetDynamicParameterByName(DECALS_BUNDLE_VERSION_PARAMETER, "0"), out bundleVersion);

        bool isDone = false;
        // One attempt with a five-second timeout: MaxRetryCount 0 allows no retries.
        IDlcManager dlcManager = new DlcManager(new DecalsUrlBuilder())
        {
            RequestTimeoutSecs = DEFAULT_TIMEOUT,
            MaxRetryCount = 0
        };

        // The bundle name is lowercased before it goes into the request and the address.
        var downloadParams = new BundleDownloadParams(serverUrl, bundleName.ToLower(), bundleVersion, DEFAULT_TIMEOUT);
        dlcManager.GetBundlePackage<DecalsBundlePackage>(downloadParams, package =>
        {
            // A timeout or error only logs a warning. No decal is placed, and completion still
            // follows.
            if (package.IsTimedout || !string.IsNullOrEmpty(package.Error))
            {
                Debugger.Log(string.Format("ExternalDecalManager: couldn't load decals bundle [{0}]: {1}", bundleName, package.Error), Debugger.LogLevelType.Warn);
            }
            else
            {
                PlaceDecal(package.ButtonDecal, "ButtonDecalAnchor");
                PlaceDecal(package.IslandDecal, "IslandDecalAnchor");
                PlaceDecal(package.CameraDecal, "CameraDecalAnchor");
                PlaceDecal(package.WheelDecal, "WheelDecalAnchor");
                PlaceDecal(package.DailyDecal, "DailyDecalAnchor");
            }

            isDone = true;
        });

        // isDone is set only inside the download callback, and this loop waits one frame at a time
        // until it is.
        while (!isDone)
        {
            yield return null;
        }

        SafeComplete(onComplete);
    }

    private static void PlaceDecal(GameObject decalPrefab, string anchorName)
    {
        if (decalPrefab == null)
        {
            return;
        }

        // GameObject.Find matches by name among active objects only, so a missing or inactive
        // anchor silently skips that decal.
        GameObject anchor = GameObject.Find(anchorName);
        if (anchor == null)
        {
            return;
        }

        var decal = (GameObject)UnityEngine.Object.Instantiate(decalPrefab);
        // With worldPositionStays false, the prefab keeps its own local position, rotation and
        // scale relative to the anchor.
        decal.transform.SetParent(anchor.transform, false);
    }

    private static void SafeComplete(Action onComplete)
    {
        if (onComplete != null)
        {
            onComplete();
        }
    }

    private class DecalsUrlBuilder : IDlcUrlBuilder
    {
        public string BuildUrl(string serverUrl, string bundleName, int bundleVersion)
        {
            // Every platform except iPhone, the editor included, gets the android folder. The
            // format adds no separator after serverUrl, so serverUrl "S/" with bundle "x" gives
            // "S/android/x.unity3d".
            string platformPrefix = Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
            return string.Format(REMOTE_ASSET_BUNDLES_URL_FORMAT, serverUrl, platformPrefix, bundleName);
        }
    }
}
