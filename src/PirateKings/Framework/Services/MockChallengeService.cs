/*
 * Supplies a challenge built entirely from hard-coded data rather than from a server response.
 * Initialize sets a 60 second countdown, builds the challenge synchronously through
 * GetChallengeInfo and, on success, hooks UpdateRemainingTime to the coroutine service's
 * per-second tick. The countdown lives in _remainingSeconds and reaches the Challenge object only
 * when GetChallengeInfo builds it or GetChallengeRewardsData syncs it. Visual data comes from the
 * injected bundle loader, and the load promise is cached so that repeated requests share one load.
 */
using System;
using System.Collections.Generic;
using JellyTools.Utils;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.DataTypes.Challenges;
using PirateKings.Game.Challenges;
using PirateKings.Utils;
using RSG;
using UnityEngine;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Services
{
    public class MockChallengeService : IChallengeService
    {
        private Challenge _activeChallenge;
        /// <summary>
        /// Holds the promise from the last GetChallengeInfo build, which is resolved before that
        /// call returns.
        /// </summary>
        private Promise<Challenge> _getChallengePromise;

        //visual data
        private IPromise<ChallengeVisualData> _loadVisualDataPromise;
        /// <summary>
        /// Countdown in seconds, decremented once per tick down to 0 and copied into the challenge
        /// as its remaining time.
        /// </summary>
        private long _remainingSeconds;

        public MockChallengeService()
        {
        }

        public bool HasChallenge
        {
            get { return _activeChallenge != null; }
        }

        [Inject]
        public IChallengeBundleLoader ChallengeBundleLoader { get; set; }

        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            _remainingSeconds = 60;
            // Errors are only logged, and the tick subscription in OnServiceInitialize happens
            // only on success.
            GetChallengeInfo().Catch(OnServiceInitializationError).Done(OnServiceInitialize);
        }

        public IPromise<Challenge> GetChallengeInfo()
        {
            // After the first build this returns the cached challenge. DisposeChallenge leaves
            // IsInitialized true, so after it this resolves with null instead of building a new
            // challenge.
            if (IsInitialized) {
                return Promise<Challenge>.Resolved(_activeChallenge);
            }

            if (_getChallengePromise != null &&
                _getChallengePromise.CurState != PromiseState.Rejected
                && _getChallengePromise.CurState != PromiseState.Resolved)
            {
                return _getChallengePromise;
            }

            _getChallengePromise = new Promise<Challenge>();

            ChallengeInfo serverResponse = new ChallengeInfo
            {
                ChallengeId = "id",
                PlayerScore = 0,
                RemaningTimeInSec = _remainingSeconds,
                ShowTimerBeforeChallengeEndedInSec = 10000,
                ChallengeDynamicData = new ChallengeDynamicData
                {
                    ChallengeRedirectAction = ChallengeRedirectActionType.Store,
                    AssetBundleId = "assetbundleid_2",
                    AssetBundleVersion = 1,
                    ChallengeType = ChallengeType.Generic
                }
            };

            // The challenge takes the countdown value at the time of this call, which is 60 right
            // after Initialize.
            _activeChallenge = new Challenge(serverResponse);
            IsInitialized = true;

            _getChallengePromise.Resolve(_activeChallenge);

            return _getChallengePromise;
        }

        public IPromise Claim()
        {
            if (!HasChallenge)
            {
                // Both Claim and DisposeChallenge return a rejected promise rather than throwing
                // when no challenge exists.
                return Promise.Rejected(new Exception("Failed to claim challenge prize on client. No challenge"));
            }

            var promise = new Promise();

            // Marks the challenge as claimed locally, and the promise returned is already
            // resolved.
            _activeChallenge.SetToClaimedState();

            promise.Resolve();

            return promise;
        }

        public IPromise DisposeChallenge()
        {
            if (!HasChallenge)
            {
                return Promise.Rejected(new Exception("Failed to erase challenge prize on client. No challenge"));
            }

            _activeChallenge.Dispose();
            _activeChallenge = null;
            // Clearing this promise and the loader's data lets a later challenge load its bundle
            // afresh instead of hitting the already-attempted shortcut in GetChallengeVisualData.
            _loadVisualDataPromise = null;

            ChallengeBundleLoader.ClearData();

            return Promise.Resolved();
        }

        public IPromise<ChallengeRewardsData> GetChallengeRewardsData()
        {
            if (!HasChallenge)
            {
                // Resolves with null rather than rejecting when no challenge is active.
                return Promise<ChallengeRewardsData>.Resolved(null);
            }

            var promise = new Promise<ChallengeRewardsData>();

            GetChallengeResponse serverResponse = new GetChallengeResponse
            {
                PlayerScore = 0,
                RemaningTimeInSec = _remainingSeconds,
                ChallengePositionPrize = new List<ChallengeTierData>()
            };

            // Defines a single prize tier using the GreaterThanOrEqual operator, with both values
            // set to 50.
            var challengeTierPrize1 = new ChallengeTierData
            {
                PositionOperator = TournamentLeaderboardPositionOperator.GreaterThanOrEqual,
                PositionOperatorValue1 = 50,
                PositionOperatorValue2 = 50
            };
            // The same list instance serves both as this tier's prize and as the ended prize set
            // below.
            var giftValuablesToAdd = new List<TournamentValuableGift>
            {
                new TournamentValuableGift {Valuable = GiftValuableType.Cash, Amount = 1000000},
                new TournamentValuableGift {Valuable = GiftValuableType.Spins, Amount = 100},
                new TournamentValuableGift {Valuable = GiftValuableType.Shield, Amount = 1},
                new TournamentValuableGift {Valuable = GiftValuableType.SlotCoin, Amount = 1}
            };
            challengeTierPrize1.GiftValuablesAmount = giftValuablesToAdd;

            serverResponse.ChallengePositionPrize.Add(challengeTierPrize1);

            ChallengeGiftInfo giftInfo = new ChallengeGiftInfo {EndedTournamentPrize = giftValuablesToAdd};
            serverResponse.GiftInformation = giftInfo;

            ChallengeRewardsData challengeData = new ChallengeRewardsData(serverResponse);

            // These three calls push the response values into the active challenge. The tier index
            // comes from TournamentUtils.IsPlayerInTier for a score of 0.
            SyncChallengeTimer(serverResponse.RemaningTimeInSec);
            SyncPlayerScore(serverResponse.PlayerScore);
            SyncPlayerTier(serverResponse.PlayerScore, serverResponse.ChallengePositionPrize);

            promise.Resolve(challengeData);

            return promise;
        }

        public IPromise<ChallengeVisualData> GetChallengeVisualData(bool forceRetry = false)
        {
            // This is recorded before any early return, so the later check reflects whether a load
            // had been started before this call.
            var hasAttemptedLoad = _loadVisualDataPromise != null;

            if (!HasChallenge)
            {
                return Promise<ChallengeVisualData>.Resolved(null);
            }

            if (string.IsNullOrEmpty(_activeChallenge.AssetBundleId))
            {
                return Promise<ChallengeVisualData>.Resolved(null);
            }

            // A valid asset set already held by the loader is returned without starting a load.
            if (ChallengeBundleLoader.VisualData != null && ChallengeBundleLoader.VisualData.IsValid())
            {
                return Promise<ChallengeVisualData>.Resolved(ChallengeBundleLoader.VisualData);
            }

            // A load still in progress is shared instead of starting a second one.
            if (PromiseUtils.IsPending(_loadVisualDataPromise as Promise<ChallengeVisualData>))
            {
                return _loadVisualDataPromise;
            }

            // Once a load has been started, only forceRetry starts another one, whatever the first
            // load produced. Otherwise the caller gets null.
            if (!forceRetry && hasAttemptedLoad)
            {
                return Promise<ChallengeVisualData>.Resolved(null);
            }

            _loadVisualDataPromise = ChallengeBundleLoader.LoadChallengeAssets(_activeChallenge.AssetBundleId,
                _activeChallenge.AssetBundleVersion);

            return _loadVisualDataPromise;
        }

        public void Dispose()
        {
            _getChallengePromise = null;
            IsInitialized = false;

            // Removes the tick handler added in OnServiceInitialize. Unlike DisposeChallenge, this
            // also resets IsInitialized, so a later Initialize builds a new challenge.
            CoroutineService.EachSecond -= UpdateRemainingTime;

            if (HasChallenge)
            {
                _activeChallenge.Dispose();
                _activeChallenge = null;
            }
        }

        private void SyncChallengeTimer(long remainingSecods)
        {
            if (!HasChallenge)
            {
                return;
            }

            _activeChallenge.SyncTimer(remainingSecods);
        }

        private void SyncPlayerScore(long playerScore)
        {
            if (!HasChallenge)
            {
                return;
            }

            _activeChallenge.SetPlayerScore(playerScore);
        }

        private void SyncPlayerTier(long playerScore, List<ChallengeTierData> challengeTierPrizes)
        {
            // A value of -1 means no tier. It is kept when there is no challenge, the list is null
            // or no tier matches; otherwise the first matching index wins.
            var playerTierIndex = -1;

            if (HasChallenge && challengeTierPrizes != null)
            {
                for (var i = 0; i < challengeTierPrizes.Count; i++)
                {
                    var challengePrize = challengeTierPrizes[i];
                    if (TournamentUtils.IsPlayerInTier(playerScore, challengePrize))
                    {
                        playerTierIndex = i;
                        break;
                    }
                }
            }

            // This is called on _activeChallenge without a null check, so callers must make sure a
            // challenge exists, as GetChallengeRewardsData does before reaching here.
            _activeChallenge.SetPlayerTierIndex(playerTierIndex);
        }

        private void OnServiceInitializationError(Exception e)
        {
            Debugger.Log("Error has occured during challenge service initialization: " + e.Message, Debugger.LogLevelType.Error);
        }

        private void OnServiceInitialize(Challenge challenge)
        {
            Debugger.Log("Challenge service initialized");

            CoroutineService.EachSecond += UpdateRemainingTime;
        }

        private void UpdateRemainingTime()
        {
            // Clamps at 0, so starting from 60 the value reaches 0 after 60 ticks and stays there.
            if (_remainingSeconds > 0)
            {
                _remainingSeconds--;
            }
        }
    }
}
