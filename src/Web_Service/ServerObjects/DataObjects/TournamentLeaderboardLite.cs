/*
 * Summarizes a leaderboard for one player: its id, the score and the gift information.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public class TournamentLeaderboardLite
    {
        public string LeaderboardId;
        public long PlayerScore;
        public TournamentGiftInformation GiftInformation;
    }
}
