/*
 * An immutable tournament snapshot: the constructor sets every value once, and afterwards they can
 * only be read.
 */
namespace PirateKings.Framework.DataTypes.Tournaments
{
    /// <summary>
    /// A running tournament as the player sees it: its leaderboard, the player's score and the time left.
    /// </summary>
    public class Tournament
    {
        public Tournament(string tournamentId, string leaderboardId, long currentPlayerScore, long remainingSeconds, string assetBundleId, int assetBundleVersion)
        {
            // The popup command passes AssetBundleId and AssetBundleVersion to the bundle loader
            // to fetch visuals. No value is checked here, so nulls or negative seconds pass
            // through as given.
            AssetBundleId = assetBundleId;
            AssetBundleVersion = assetBundleVersion;
            TournamentId = tournamentId;
            LeaderboardId = leaderboardId;
            CurrentPlayerScore = currentPlayerScore;
            RemainingSeconds = remainingSeconds;
        }

        public string TournamentId { get; private set; }
        public string LeaderboardId { get; private set; }
        public long CurrentPlayerScore { get; private set; }
        public long RemainingSeconds { get; private set; }
        public string AssetBundleId { get; private set; }
        public int AssetBundleVersion { get; private set; }
    }
}
