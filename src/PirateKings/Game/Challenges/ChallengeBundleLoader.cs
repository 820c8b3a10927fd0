/*
 * Downloads a challenge asset bundle through a DlcManager and delivers the result as a
 * ChallengeVisualData through a promise. The loader passes itself to the DlcManager as its URL
 * builder, so BuildUrl decides where bundles are fetched from. LoadChallengeAssets keeps at most
 * one pending promise and stores the latest valid result in VisualData. When the download fails,
 * times out or yields invalid data, the promise resolves with null instead of rejecting. ClearData
 * drops both the promise and VisualData.
 */
using System;
using JellyTools.DownloadableContent.Data;
using JellyTools;
using JellyTools.DownloadableContent;
using JellyTools.DownloadableContent.Interfaces;
using PirateKings.Framework.DataTypes.Challenges;
using RSG;
using Debug = UnityEngine.Debug;
using String = System.String;

// ReSharper disable once CheckNamespace
namespace PirateKings.Game.Challenges
{
    public class ChallengeBundleLoader : IChallengeBundleLoader, IDlcUrlBuilder, IDisposable
    {
        private const float DEFAULT_TIMEOUT = 5.0f;

        private const string REMOTE_ASSET_BUNDLES_URL_FORMAT = "{0}{1}/{2}.unity3d";
        
        private const string ANDROID_PREFIX = "android";
        private const string IOS_PREFIX = "ios";

        private readonly IDlcManager _dlcManager;

        private Promise<ChallengeVisualData> _loadChallengeAssetsPromise;

        public ChallengeVisualData VisualData { get; private set; }
        
        public ChallengeBundleLoader()
        {
            // Downloads get a 5 s timeout and are not retried.
            _dlcManager = new DlcManager(this)
            {
                RequestTimeoutSecs = DEFAULT_TIMEOUT,
                MaxRetryCount = 0,
            };
        }

        public IPromise<ChallengeVisualData> LoadChallengeAssets(string bundleName, int bundleVersion)
        {
            // A load still pending is returned as is, even if bundleName or bundleVersion differ
            // from the request that started it.
            if (_loadChallengeAssetsPromise != null && 
                _loadChallengeAssetsPromise.CurState != PromiseState.Rejected &&
                _loadChallengeAssetsPromise.CurState != PromiseState.Resolved )
            {
                return _loadChallengeAssetsPromise;
            }

            _loadChallengeAssetsPromise = new Promise<ChallengeVisualData>();
            // The callback closes over this local, so it resolves the promise it was created for
            // even if the field is replaced later.
            var promise = _loadChallengeAssetsPromise;
            
            var bundleDownloadParams = CreateBundleDownloadParams(bundleName, bundleVersion);
            
            _dlcManager.GetBundlePackage<ChallengeAssetsPackage>(bundleDownloadParams, 
                package =>
                {
                    if (package.IsTimedout || !String.IsNullOrEmpty(package.Error))
                    {
                        var message = String.Format("Error downloading bundle [{0}], {1}", bundleName, package.Error);
                        
                        Debug.LogWarning(message);
                        
                        // Failure resolves with null, so callers must check for null rather than
                        // rely on a rejection handler.
                        promise.Resolve(null);
                    }
                    else
                    {
                        var loadChallengeAssets = new ChallengeVisualData(bundleName, package);
                        
                        if (loadChallengeAssets.IsValid())
                        {
                            // VisualData is stored only if this load is still current; after
                            // ClearData or a newer load, the result still resolves its own promise
                            // but is not kept.
                            if (promise == _loadChallengeAssetsPromise)
                                VisualData = loadChallengeAssets;

                            promise.Resolve(loadChallengeAssets);
                        }
                        else
                        {
                            var message = String.Format("Downloaded bundle [{0}] is invalid", bundleName);
                            
                            Debug.LogWarning(message);

                            promise.Resolve(null);
                        }
                    }
                });
            
            return _loadChallengeAssetsPromise;
        }

        public string BuildUrl(string serverUrl, string bundleName, int bundleVersion)
        {
            // Example: server "base/", prefix "ios", bundle "pirates" gives
            // "base/ios/pirates.unity3d"; bundleVersion does not appear in the URL.
            var url = String.Format(
                REMOTE_ASSET_BUNDLES_URL_FORMAT,
                serverUrl,
                GetPlatformPrefix(),
                bundleName
                );

            return url;
        }

        public void ClearData()
        {                  
            _loadChallengeAssetsPromise = null;
            VisualData = null;
        }

        private string GetPlatformPrefix()
        {
            // Any platform other than iPhone, including the editor, uses the Android prefix.
            switch (UnityEngine.Application.platform)
            {
                case UnityEngine.RuntimePlatform.Android:
                    return ANDROID_PREFIX;
                case UnityEngine.RuntimePlatform.IPhonePlayer:
                    return IOS_PREFIX;
                default:
                    return ANDROID_PREFIX;
            }
        }

        private BundleDownloadParams CreateBundleDownloadParams(string bundleName, int bundleVersion)
        {
            // The bundle name is lowercased here, so requests for "Pirates" and "pirates" carry
            // the same name.
            return new BundleDownloadParams(                            
                JellyServiceLocator.GameConfig.ChallengeBundlesAddress,
                bundleName.ToLower(),
                bundleVersion,
                DEFAULT_TIMEOUT);
        }

        public void Dispose()
        {
           
        }
    }

}
