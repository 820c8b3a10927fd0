/*
 * One leaderboard row: player id, name, score, FBID and avatar.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public class TournamentLeaderboardPosition
    {
        public string PlayerId;
        public string PlayerName;
        public long Score;
        public string FBID;
        public string Avatar;
    }
}
