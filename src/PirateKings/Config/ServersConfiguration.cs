namespace PirateKings.Config
{
    /// <summary>
    /// Addresses of the game server and the content servers.
    /// No address ships here: the host sets them (the game server it starts) before the game starts.
    /// </summary>
    public class ServersConfiguration
    {
        public string ServerAddress = string.Empty;
        public string PreloginDataAddress = string.Empty;
        public string CloudAnalyticsServer = string.Empty;
        public string ChallengesServerAddress = string.Empty;
        public string MgapServerAddress = string.Empty;
        public string AvatarBundlesAddress = string.Empty;
        public string IslandBundlesAddress = string.Empty;
        public string DecalsBundlesAddress = string.Empty;
        public string TournamentBundlesAddress = string.Empty;
        public string ChallengeBundlesAddress = string.Empty;
        public string FacebookItemUrl = string.Empty;
        public string OpenGraphServer = string.Empty;
    }
}
