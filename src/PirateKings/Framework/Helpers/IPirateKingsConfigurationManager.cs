/*
 * A read-only configuration contract made only of properties, with no methods, so each
 * implementation decides where every value comes from.
 */
namespace PirateKings.Framework.Helpers
{
    /// <summary>
    /// The game's build and environment configuration (servers, versions, keys).
    /// </summary>
    public interface IPirateKingsConfigurationManager
    {
        string DebugLabel { get; }
        string ConfigurationName { get; }

        /// <summary>
        /// Environment flags; nothing in this contract keeps more than one of them from being true,
        /// so callers should not treat them as exclusive.
        /// </summary>
        bool IsProduction { get; }
        bool IsAutomation { get; }
        bool IsDevelopment { get; }

        string PreloginDataAddress { get; }
        string AvatarBundlesAddress { get; }
        string IslandBundlesAddress { get; }
        string DecalsBundlesAddress { get; }
        string PirateKingsServerAddress { get; }
        string ChallengesServerAddress { get; }
        string FacebookItemUrl { get; }
        string OpenGraphServerBaseAddress { get; }
        string OpenGraphNamespace { get; }
        string AppleId { get; }
        string AndroidPublicKey { get; }
        string GpsAppId { get; }
        string CloudAnalyticsAddress { get; }

        string BuildApplicationName { get; }
        string BuildGameVersionFormatted { get; }
        /// <summary>
        /// The Build* members describe the packaged app, while the addresses above describe the
        /// servers and services it talks to.
        /// </summary>
        int BuildGameVersionNumeric { get; }
        string BuildGameVersion { get; }
        string DevelopmentBuildVersion { get; }

        string BuildBundleId { get; }
        string BuildAndroidKeystore { get; }
        string BuildAndroidAlias { get; }
        int BuildBundleVersionCode { get; }
        string BuildGpsAppId { get; }
        string AppsFlyerId { get; }

        /// <summary>
        /// The tournament and challenge bundle addresses are kept apart from the avatar, island and
        /// decal bundle addresses above.
        /// </summary>
        string TournamentBundlesAddress { get; }
        string ChallengeBundlesAddress { get; }
        string MgapServerAddress { get; }
    }
}
