using System;
using JellyTools;
using JellyTools.DownloadableContent;
using JellyTools.DownloadableContent.Data;
using JellyTools.DownloadableContent.Interfaces;
using PirateKings.Framework.DataTypes;
using RSG;

namespace PirateKings.Game.Tournaments
{
    /// <summary>
    /// The tournaments' bundle loader the prelogin context binds and disposes: it downloads a tournament's visual bundle
    /// from where the challenges' bundles are (ServersConfiguration.ChallengeBundlesAddress), as the challenges' loader
    /// does; a bundle that fails to come gives no visual data (null).
    /// </summary>
    public class TournamentBundleLoader : ITournamentBundleLoader, IDlcUrlBuilder, IDisposable
    {
        private const float DEFAULT_TIMEOUT = 5.0f;

        private readonly IDlcManager _dlcManager;

        public TournamentBundleLoader()
        {
            _dlcManager = new DlcManager(this) { RequestTimeoutSecs = DEFAULT_TIMEOUT, MaxRetryCount = 0 };
        }

        public IPromise<TournamentVisualData> LoadTournamentAssets(string bundleName, int bundleVersion)
        {
            var promise = new Promise<TournamentVisualData>();
            var bundleDownloadParams = new BundleDownloadParams(JellyServiceLocator.GameConfig.ChallengeBundlesAddress, bundleName.ToLower(), bundleVersion, DEFAULT_TIMEOUT);
            _dlcManager.GetBundlePackage<TournamentVisualData>(bundleDownloadParams,
                package => promise.Resolve(package.PointsSmallSprite != null ? package : null));
            return promise;
        }

        public string BuildUrl(string serverUrl, string bundleName, int bundleVersion)
        {
            return string.Format("{0}{1}/{2}.unity3d", serverUrl, UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? "ios" : "android", bundleName);
        }

        public void Dispose()
        {
        }
    }
}
