using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using RSG;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// The player's tournaments (read by analytics when bound in the gameplay context).
    /// </summary>
    public interface ITournamentsService
    {
        bool IsInitialized { get; }
        bool HasTournaments { get; }

        IPromise<Tournament> GetFirstTournament();

        IPromise<GetTournamentLeaderboardResponse> GetLeaderboard();

        IPromise Claim();
    }
}
