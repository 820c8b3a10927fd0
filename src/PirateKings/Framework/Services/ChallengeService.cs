/*
 * Holds the single active challenge fetched from the server through CKMClient and hands it out
 * through promises. GetChallengeInfo fetches and caches: after a successful fetch it resolves at
 * once with the stored challenge, which may be null. Concurrent callers share the pending request,
 * and a rejected request is retried on the next call. Claim, rewards data and visual data all need
 * an active challenge and otherwise reject or resolve with null; fetching rewards also resyncs the
 * challenge's timer, score and tier. DisposeChallenge drops the challenge and its loaded assets,
 * while Dispose also resets the initialized flag so the next GetChallengeInfo fetches again.
 */
using System;
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.DataTypes.Challenges;
using PirateKings.Game.Challenges;
using PirateKings.Utils;
using RSG;
using UnityEngine;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Services
{
    public class ChallengeService : IChallengeService, IDisposable
    {
        [Inject]
        public CKMClient CkmClient { get; set; }

        [Inject]
        public IChallengeBundleLoader ChallengeBundleLoader { get; set; }

        public bool IsInitialized { get; private set;}
        public bool HasChallenge { get { return _activeChallenge != null;} }

        private Challenge _activeChallenge;
        /// <summary>
        /// Kept so that calls arriving while a fetch is running all get the same promise.
        /// </summary>
        private Promise<Challenge> _getChallengePromise;
        /// <summary>
        /// Besides holding a running load, a non-null value marks that a load was already attempted
        /// for this challenge.
        /// </summary>
        private IPromise<ChallengeVisualData> _loadVisualDataPromise;

        public ChallengeService() {}

        public void Initialize()
        {
            GetChallengeInfo()
                .Catch(OnServiceInitializationError)
                .Done(OnServiceInitialize);
        }

        public IPromise<Challenge> GetChallengeInfo()
        {
            if (IsInitialized)
            {
                // Resolves with null when the fetch found no unclaimed challenge, and again with
                // null after DisposeChallenge, since that does not reset IsInitialized.
                return Promise<Challenge>.Resolved(_activeChallenge);
            }

            // Pending means neither resolved nor rejected; a rejected promise falls through, and a
            // new request is started.
            bool isGetChallengePromisePending = _getChallengePromise != null
                && _getChallengePromise.CurState != PromiseState.Resolved
                && _getChallengePromise.CurState != PromiseState.Rejected;
            if (isGetChallengePromisePending) 
            {
                return _getChallengePromise;
            }

            _getChallengePromise = new Promise<Challenge>();
            GetChallengesRequest(_getChallengePromise);

            return _getChallengePromise;
        }

        public IPromise Claim()
        {
            if(!HasChallenge)
            {
                // Rejects immediately without contacting the server.
                return Promise.Rejected(new Exception("Failed to claim challenge prize on client. No challenge"));
            }

            var promise = new Promise();
            ClaimChallengeRequest(promise);
            return promise;
        }

        public IPromise DisposeChallenge()
        {
            if(!HasChallenge)
            {
                return Promise.Rejected(new Exception("Failed to erase challenge prize on client. No challenge"));
            }
            // IsInitialized stays true, so later GetChallengeInfo calls resolve with null instead
            // of fetching again.
            _activeChallenge.Dispose();
            _activeChallenge = null;
            _loadVisualDataPromise = null;
            // Clearing the loader's cached visual data stops the check in GetChallengeVisualData
            // from returning the old assets.
            ChallengeBundleLoader.ClearData();
            return Promise.Resolved();
        }

        public IPromise<ChallengeRewardsData> GetChallengeRewardsData()
        {
            if(!HasChallenge)
            {
                // No challenge resolves with null rather than rejecting, so callers must handle a
                // null result.
                return Promise<ChallengeRewardsData>.Resolved(null);
            }

            var promise = new Promise<ChallengeRewardsData>();
            GetChallengeRequest(promise);
            return promise;
        }

        public IPromise<ChallengeVisualData> GetChallengeVisualData(bool forceRetry = false)
        {
            // Read before the checks below. It is true once any load has started since the last
            // DisposeChallenge, whether that load succeeded or not.
            var hasChallengeVisualDataFailed = _loadVisualDataPromise != null;
            if (!HasChallenge)
            {
                return Promise<ChallengeVisualData>.Resolved(null);
            }
            if (String.IsNullOrEmpty(_activeChallenge.AssetBundleId))
            {
                return Promise<ChallengeVisualData>.Resolved(null);
            }
            // The checks run in this order: no challenge or no bundle id gives null, valid loaded
            // data is returned, a running load is shared, an earlier attempt without forceRetry
            // gives null, and otherwise a new load starts.
            if (ChallengeBundleLoader.VisualData != null && ChallengeBundleLoader.VisualData.IsValid())
            {
                return Promise<ChallengeVisualData>.Resolved(ChallengeBundleLoader.VisualData);
            }

            if (PromiseUtils.IsPending(_loadVisualDataPromise as Promise<ChallengeVisualData>))
            {
                return _loadVisualDataPromise;
            }

            if (!forceRetry && hasChallengeVisualDataFailed)
            {
                return Promise<ChallengeVisualData>.Resolved(null);
            }

            // Loads the bundle named by the challenge's id and version, and keeps the promise so
            // later calls share it.
            _loadVisualDataPromise = ChallengeBundleLoader.LoadChallengeAssets(_activeChallenge.AssetBundleId, _activeChallenge.AssetBundleVersion);
            return _loadVisualDataPromise;
        }

        public void Dispose()
        {
            // Dropping the promise and the flag makes the next GetChallengeInfo start a new
            // request. A request already in flight still resolves its own promise and sets
            // IsInitialized when it answers.
            _getChallengePromise = null;
            IsInitialized = false;
            if (HasChallenge)
            {
                _activeChallenge.Dispose();
                _activeChallenge = null;
            }
        }

        private void SyncChallengeTimer(long remainingSecods)
        {
            if (!HasChallenge) return;
            _activeChallenge.SyncTimer(remainingSecods);
        }

        private void SyncPlayerScore(long playerScore)
        {
            if (!HasChallenge) return;
            _activeChallenge.SetPlayerScore(playerScore);
        }

        /// <summary>
        /// Picks the first tier in list order for which IsPlayerInTier holds, and -1 when none does
        /// or the list is null. For example, if tiers at indexes 2 and 3 both match, the index
        /// stored is 2.
        /// </summary>
        private void SyncPlayerTier(long playerScore, List<ChallengeTierData> challengeTierPrizes)
        {
            var tierIndex = -1;
            if (HasChallenge && challengeTierPrizes != null)
            {
                for (int i = 0; i < challengeTierPrizes.Count; i++)
                {
                    var challengeTierPrize = challengeTierPrizes[i];
                    if (TournamentUtils.IsPlayerInTier(playerScore, challengeTierPrize))
                    {
                        tierIndex = i;
                        break;
                    }
                }
            }
            if (!HasChallenge) return;
            _activeChallenge.SetPlayerTierIndex(tierIndex);
        }

        #region ChallengeRequests
        private void GetChallengesRequest(Promise<Challenge> promise)
        {
            CkmClient.GetChallenges(response => {
                if (response == null || !response.IsValid)
                {
                    string errorDescription = string.Empty;
                    if (response != null && response.IsConnectionFailure)
                    {
                        errorDescription = "Failed to get GetChallenges response - Connection failure";
                    }
                    else
                    {
                        errorDescription = "Invalid GetChallenges response";
                    }
                    promise.Reject(new Exception(errorDescription));
                    return;
                }
                if (response.Challenges == null)
                {
                    response.Challenges = new List<ChallengeInfo>();
                }

                // Each non-null, unclaimed entry replaces the previous one, so the last qualifying
                // entry wins; if none qualifies, _activeChallenge keeps whatever it already held.
                foreach (var challengeInfo in response.Challenges)
                {
                    if(!IsChallengeActive(challengeInfo)) continue;
                    _activeChallenge = new Challenge(challengeInfo);
                }

                // The flag is set before resolving, so callbacks that call GetChallengeInfo again
                // take the cached path.
                IsInitialized = true;
                promise.Resolve(_activeChallenge);
            });
        }

        private bool IsChallengeActive(ChallengeInfo challengeInfo)
        {
            if(challengeInfo == null) return false;
            if(challengeInfo.IsChallengeClaimed) return false;
            return true;
        }

        private void GetChallengeRequest(Promise<ChallengeRewardsData> promise)
        {
            // Uses the active challenge's Id at call time; the public callers check HasChallenge
            // before getting here.
            CkmClient.GetChallenge(_activeChallenge.Id, response => {
                if (response == null || !response.IsValid)
                {
                    string errorDescription = string.Empty;
                    if (response != null && response.IsConnectionFailure)
                    {
                        errorDescription = "Failed to get GetChallenge response - Connection failure";
                    }
                    else
                    {
                        errorDescription = "Invalid GetChallenge response";
                    }
                    promise.Reject(new Exception(errorDescription));
                    return;
                }

                // The rewards data is built from the raw response; the sync calls that follow do
                // nothing if the challenge was disposed while the request was running.
                var challengeRewardsData = new ChallengeRewardsData(response);
                SyncChallengeTimer(response.RemaningTimeInSec);
                SyncPlayerScore(response.PlayerScore);
                SyncPlayerTier(response.PlayerScore, response.ChallengePositionPrize);

                promise.Resolve(challengeRewardsData);
            });
        }

        private void ClaimChallengeRequest(Promise promise)
        {
            CkmClient.ClaimChallenge(_activeChallenge.Id, response => {
                if (response == null || !response.IsValid)
                {
                    string errorDescription = string.Empty;
                    if (response != null && response.IsConnectionFailure)
                    {
                        errorDescription = "Failed to get ClaimChallenge response - Connection failure";
                    }
                    else
                    {
                        errorDescription = "Invalid ClaimChallenge response";
                    }
                    promise.Reject(new Exception(errorDescription));
                    return;
                }

                // The challenge is marked claimed only after a valid response, so on failure it
                // stays claimable.
                _activeChallenge.SetToClaimedState();

                promise.Resolve();
            });
        }
        #endregion

        private void OnServiceInitializationError(Exception e)
        {
            Debugger.Log("Error has occured during challenge service initialization: " + e.Message, Debugger.LogLevelType.Error, null);
        }

        private void OnServiceInitialize(Challenge challenge)
        {
            Debugger.Log("Challenge service initialized", Debugger.LogLevelType.Log, null);
        }
    }
}
