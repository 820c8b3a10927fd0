/*
 * Tournament reply with an id, the player score, remaining seconds, a TournamentLeaderboard and
 * gift information, on top of base response fields.
 */
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class GetTournamentLeaderboardResponse : BaseServerResponse
    {
        public string TournamentId;
        public long PlayerScore;
        public long RemaningTimeInSec;

        public TournamentLeaderboard Leaderboard;
        public TournamentGiftInformation GiftInformation;
    }
}
