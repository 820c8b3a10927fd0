/*
 * Describes a tournament: id, description, remaining seconds, entry score, image, dynamic data,
 * leaderboard summary, claim flag and when to show the end timer.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public class TournamentInfo
    {
        public string TournamentId;
        public string Description;
        public long RemaningTimeInSec;
        public int MinScoreForEntry;
        public string ImageURL;
        public TournamentDynamicData TournamentDynamicData;
        public TournamentLeaderboardLite LeaderboardStatus;
        public bool IsTournamentClaimed;
        public int ShowTimerBeforeTournamentEndedInSec;
    }
}
