/*
 * Exposes server addresses, keys and build settings as read-only properties, each forwarding to
 * the servers, keys or build configuration object. ConfigurationName instead comes from the
 * injected deployment data. The configuration objects are fetched in Initialize, which
 * PostConstruct runs after injection, so properties backed by them return values only after that.
 * The version properties derive a digits-only string and an integer from the bundle version.
 */
using JellyTools.Appsflyer.Configuration;
using JellyTools.Configuration.BuiltIn;
using JellyTools.Configuration.Data;
using JellyTools.Configuration.Interfaces;
using JellyTools.FacebookAdvanced.Configuration;
using PirateKings.Config;
using System;

namespace PirateKings.Framework.Helpers
{
    public class PirateKingsConfigurationManager : IPirateKingsConfigurationManager
    {
        private ServersConfiguration _serversConfiguration;
        private AppsflyerConfiguration _appsflyerConfiguration;
        private KeysConfiguration _keysConfiguration;
        FacebookConfiguration _facebookConfiguration;
        BuildConfiguration _buildConfiguration;

        public PirateKingsConfigurationManager()
        {
        }

        /// <summary>
        /// PostConstruct runs this after property injection, so ConfigManager is already set; each
        /// GetConfiguration call happens once per instance.
        /// </summary>
        [PostConstruct]
        public void Initialize()
        {
            _serversConfiguration = ConfigManager.GetConfiguration<ServersConfiguration>();
            _appsflyerConfiguration = ConfigManager.GetConfiguration<AppsflyerConfiguration>();
            _keysConfiguration = ConfigManager.GetConfiguration<KeysConfiguration>();
            _facebookConfiguration = ConfigManager.GetConfiguration<FacebookConfiguration>();
            _buildConfiguration = ConfigManager.GetConfiguration<BuildConfiguration>();
        }

        [Inject]
        public ConfigurationSettingsData CurrentConfigData { get; set; }

        [Inject]
        public IConfigurationManager ConfigManager { get; set; }

        public string DebugLabel { get { return _buildConfiguration.DebugLabel; } }
        /// <summary>
        /// Reads the injected CurrentConfigData directly, so unlike the field-backed properties it
        /// does not depend on Initialize having run.
        /// </summary>
        public string ConfigurationName { get { return CurrentConfigData.CurrentDeployment; } }

        public bool IsProduction { get { return _buildConfiguration.IsProduction; } }
        public bool IsAutomation { get { return _buildConfiguration.IsAutomation; } }
        /// <summary>
        /// Defined purely as not production, so an automation build that is not production also
        /// counts as development.
        /// </summary>
        public bool IsDevelopment { get { return !IsProduction; } }

        public string PreloginDataAddress { get { return _serversConfiguration.PreloginDataAddress; } }
        public string AvatarBundlesAddress { get { return _serversConfiguration.AvatarBundlesAddress; } }
        public string IslandBundlesAddress { get { return _serversConfiguration.IslandBundlesAddress; } }
        public string DecalsBundlesAddress { get { return _serversConfiguration.DecalsBundlesAddress; } }
        public string PirateKingsServerAddress { get { return _serversConfiguration.ServerAddress; } }
        public string ChallengesServerAddress { get { return _serversConfiguration.ChallengesServerAddress; } }
        public string FacebookItemUrl { get { return _serversConfiguration.FacebookItemUrl; } }
        public string OpenGraphServerBaseAddress { get { return _serversConfiguration.OpenGraphServer; } }
        public string OpenGraphNamespace { get { return _keysConfiguration.OpenGraphNamespace; } }
        public string AppleId { get { return _buildConfiguration.AppleId; } }
        public string AndroidPublicKey { get { return _keysConfiguration.AndroidPublicKey; } }
        public string GpsAppId { get { return _keysConfiguration.GpsAppId; } }
        public string CloudAnalyticsAddress { get { return _serversConfiguration.CloudAnalyticsServer; } }

        public string BuildApplicationName { get { return _buildConfiguration.ProductName; } }
        /// <summary>
        /// Strips every dot; for example, a bundle version "1.2.3" becomes "123".
        /// </summary>
        public string BuildGameVersionFormatted { get { return BuildGameVersion.Replace(".", string.Empty); } }
        /// <summary>
        /// Parses the dot-free string, so "1.2.3" gives 123; Convert.ToInt32 throws FormatException
        /// if non-numeric text remains and OverflowException beyond int range.
        /// </summary>
        public int BuildGameVersionNumeric { get { return Convert.ToInt32(BuildGameVersionFormatted); } }
        public string BuildGameVersion { get { return _buildConfiguration.BundleVersion; } }
        /// <summary>
        /// Always empty; no configuration is read.
        /// </summary>
        public string DevelopmentBuildVersion { get { return string.Empty; } }

        public string BuildBundleId { get { return _buildConfiguration.BundleId; } }
        public string BuildAndroidKeystore { get { return _buildConfiguration.AndroidKeystoreFilePath; } }
        public string BuildAndroidAlias { get { return _buildConfiguration.AndroidBuildAlias; } }
        public int BuildBundleVersionCode { get { return _buildConfiguration.AndroidVersionCode; } }
        /// <summary>
        /// Reads the same key as GpsAppId.
        /// </summary>
        public string BuildGpsAppId { get { return _keysConfiguration.GpsAppId; } }
        public string AppsFlyerId { get { return _buildConfiguration.AppsFlyerId; } }

        public string TournamentBundlesAddress { get { return _serversConfiguration.TournamentBundlesAddress; } }
        public string ChallengeBundlesAddress { get { return _serversConfiguration.ChallengeBundlesAddress; } }
        public string MgapServerAddress { get { return _serversConfiguration.MgapServerAddress; } }
    }
}
