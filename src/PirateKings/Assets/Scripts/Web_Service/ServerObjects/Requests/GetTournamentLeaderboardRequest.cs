/*
 * Leaderboard request that names one tournament id beside the base credentials; the id has a
 * private setter and stays fixed after construction.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class GetTournamentLeaderboardRequest : BasePlayerRequest
    {
        public string TournamentId { get; private set; }

        public GetTournamentLeaderboardRequest(string secretKey, string sessionToken, string businessToken, string tournamentId) 
            : base(secretKey, sessionToken, businessToken)
        {
            this.TournamentId = tournamentId;
        }
    }
}
