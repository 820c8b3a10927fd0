/*
 * GetFirstTournament asks the server and keeps the first unclaimed tournament, or null, then marks
 * the service initialized; later calls answer from that cache, and calls during the request share
 * its promise. GetLeaderboard and Claim both need that tournament and reject at once without one.
 * A successful claim drops the tournament, so HasTournaments turns false while IsInitialized stays
 * true and GetFirstTournament then resolves to null without asking the server again. Dispose
 * clears all three so the next call loads anew.
 */
using System;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.DataTypes.Tournaments;
using RSG;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// The player's running tournament, loaded from the game server (GetTournaments) and claimed there (ClaimTournament).
    /// </summary>
    public class TournamentsService : ITournamentsService, IDisposable
    {
        [Inject]
        public CKMClient CkmClient { get; set; }

        public bool IsInitialized { get; private set; }
        public bool HasTournaments { get { return _tournament != null; } }

        /// <summary>
        /// Null both before the first load and when no unclaimed tournament came back;
        /// HasTournaments reads only this field.
        /// </summary>
        private Tournament _tournament;
        /// <summary>
        /// Kept so callers arriving while the request is pending get the same promise instead of
        /// sending a second request.
        /// </summary>
        private Promise<Tournament> _getTournamentsPromise;

        public void Initialize()
        {
            GetFirstTournament().Done(
                t => Debugger.Log("Tournaments service initialized" + (t != null ? ": " + t.TournamentId : ""), Debugger.LogLevelType.Log, null),
                e => Debugger.Log("Error has occured during tournaments service initialization: " + e.Message, Debugger.LogLevelType.Error, null));
        }

        public IPromise<Tournament> GetFirstTournament()
        {
            if (IsInitialized)
            {
                return Promise<Tournament>.Resolved(_tournament);
            }
            // A rejected earlier promise is no longer pending, so after a failure the next call
            // starts a fresh request.
            if (_getTournamentsPromise != null && _getTournamentsPromise.CurState == PromiseState.Pending)
            {
                return _getTournamentsPromise;
            }

            var promise = _getTournamentsPromise = new Promise<Tournament>();
            CkmClient.GetTournaments(response =>
            {
                // A failed or invalid response leaves IsInitialized false, so an error is not
                // cached.
                if (response == null || !response.IsValid)
                {
                    promise.Reject(new Exception(response != null && response.IsConnectionFailure
                        ? "Failed to get GetTournaments response - Connection failure"
                        : "Invalid GetTournaments response"));
                    return;
                }
                _tournament = null;
                if (response.Tournaments != null)
                {
                    foreach (TournamentInfo info in response.Tournaments)
                    {
                        // Null and claimed entries are skipped and the loop stops at the first
                        // usable one; example: entries [claimed A, B, C] keep B.
                        if (info == null || info.IsTournamentClaimed) continue;
                        var leaderboard = info.LeaderboardStatus;
                        // A missing leaderboard status gives a null leaderboard id and a zero
                        // score; missing dynamic data gives a null bundle id and version zero.
                        _tournament = new Tournament(info.TournamentId, leaderboard != null ? leaderboard.LeaderboardId : null,
                            leaderboard != null ? leaderboard.PlayerScore : 0, info.RemaningTimeInSec,
                            info.TournamentDynamicData != null ? info.TournamentDynamicData.AssetBundleId : null, info.TournamentDynamicData != null ? info.TournamentDynamicData.AssetBundleVer : 0);
                        break;
                    }
                }
                IsInitialized = true;
                promise.Resolve(_tournament);
            });
            return promise;
        }

        /// <summary>The running tournament's leaderboard, its prize tiers and the player's prize once it ended.</summary>
        public IPromise<GetTournamentLeaderboardResponse> GetLeaderboard()
        {
            if (!HasTournaments)
            {
                // Rejects at once when no tournament is cached, which includes before the first
                // load.
                return Promise<GetTournamentLeaderboardResponse>.Rejected(new Exception("No tournament"));
            }

            var promise = new Promise<GetTournamentLeaderboardResponse>();
            CkmClient.GetTournamentLeaderboard(_tournament.TournamentId, response =>
            {
                if (response == null || !response.IsValid)
                {
                    promise.Reject(new Exception("Invalid GetTournamentLeaderboard response"));
                    return;
                }
                promise.Resolve(response);
            });
            return promise;
        }

        /// <summary>Claims the running tournament's prizes on the server; the player has no tournament after.</summary>
        public IPromise Claim()
        {
            if (!HasTournaments)
            {
                return Promise.Rejected(new Exception("Failed to claim tournament prize on client. No tournament"));
            }

            var promise = new Promise();
            CkmClient.ClaimTournament(_tournament.TournamentId, response =>
            {
                if (response == null || !response.IsValid)
                {
                    promise.Reject(new Exception("Invalid ClaimTournament response"));
                    return;
                }
                // Only a valid claim response drops the tournament; on rejection it is kept and
                // the claim can be tried again.
                _tournament = null;
                promise.Resolve();
            });
            return promise;
        }

        public void Dispose()
        {
            _getTournamentsPromise = null;
            _tournament = null;
            IsInitialized = false;
        }
    }
}
