/*
 * Runs the three-chest mini game shown after a purchase as one promise chain. The chain waits for
 * the player to pick a chest, requests and claims the result from the server, reveals the rewards,
 * waits for the consume trigger, refreshes balances or activates a powerup, then waits for the
 * view's flow to complete. View events resolve one-shot promises held in fields, so each step
 * resumes only when its matching event arrives, and each promise resolves at most once per
 * mediator. The server callback resolves the data promise only for a valid response with valid
 * chest data; failures log, report to Crashlytics and may show a text message instead. Completion
 * dispatches the played signal and sends a mini-game end analytics event with won and missed
 * prizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Web_Service;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using Fabric.Crashlytics;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.Managers;
using PirateKings.Assets.Scripts.Framework.Signals.MiniGames;
using PirateKings.Assets.Scripts.Framework.Views.Minigame.MGAP_3Chests;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses.Common;
using PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using PirateKings.Framework.Services;
using PirateKings.Utils;
using RSG;
using UnityEngine;
using strange.extensions.mediation.impl;
using Mgap3ChestsResponse = PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses.Mgap3ChestsResponse;

namespace PirateKings.Assets.Scripts.Framework.Mediators.MiniGames.MGAP_3Chests
{
    public class MiniGameAfterPurchase3ChestsMediator : Mediator
    {
        #region Constants

        /// <summary>
        /// Passed as the retry count to the claim request.
        /// </summary>
        private const int SERVER_REQUEST_RETRIES_COUNT = 10;
        private const string SERVER_RESPONSE_FAILURE_MESSAGE = "Connection error\nPlease restart your game";
        private const float SERVER_RESPONSE_FAILURE_MESSAGE_TIMEOUT = 10f;
        /// <summary>
        /// Appended to a missed-prize key that is already present, so two missed rewards of the
        /// same kind stay separate in the analytics dictionary.
        /// </summary>
        private const string JSON_DICTIONARY_KEY_SUFFIX = "_2";

        #endregion //Constants

        #region Public Properties

        [Inject]
        public MiniGameAfterPurchase3ChestsView View { get; set; }

        [Inject]
        public MiniGameAfterPurchase3ChestsPlayedSignal MiniGameAfterPurchase3ChestsPlayedSignal { get; set; }

        [Inject]
        public IPowerupManager PowerupManager { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        private CKMClient CkmClient
        {
            get { return JellyServiceLocator.CkmClient; }
        }

        #endregion //Public Properties

        #region Private Properties

        private readonly PromiseTimer _promiseTimer = new PromiseTimer();
        /// <summary>
        /// Each promise below is created once and resolved by one view-event handler; the handlers
        /// check IsPending, so repeated events are ignored instead of resolving a settled promise.
        /// </summary>
        private readonly Promise _chestSelectedPromise = new Promise();
        private readonly Promise _consumeRewardPromise = new Promise();
        private readonly Promise _flowCompletedPromise = new Promise();
        private readonly Promise<MiniGameAfterPurchase3ChestsReward> _chestDataResponsePromise = new Promise<MiniGameAfterPurchase3ChestsReward>();
        /// <summary>
        /// Set only when the server data is valid; UpdatePlayerBalance reads the won reward from
        /// it, and LogMiniGameEnd skips analytics while it is null.
        /// </summary>
        private MiniGameAfterPurchase3ChestsReward _chestsData;

        #endregion //Private Properties

        #region Public Methods

        public override void OnRegister()
        {
            base.OnRegister();
            SubscribeToEvents();

            // Catch routes any rejection raised along the chain to OnFail for logging and
            // Crashlytics; Done then schedules CompleteGame on the resulting promise.
            PlayGame()
                .Catch(OnFail)
                .Done(CompleteGame);
        }

        private void OnFail(Exception exception)
        {
            Debugger.Log(exception.Message, Debugger.LogLevelType.Error);
            CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.MiniGameAfterPurchase3Chests, "CaughtException", exception.Message);
        }

        public override void OnRemove()
        {
            UnsubscribeFromEvents();
            base.OnRemove();
        }

        #endregion //Public Methods

        #region Private Methods

        private void SubscribeToEvents()
        {
            View.ChestSelected += OnChestSelected;
            View.ConsumeTriggered += OnConsumeTriggered;
            View.FlowCompleted += OnFlowCompleted;
        }

        private void UnsubscribeFromEvents()
        {
            View.ChestSelected -= OnChestSelected;
            View.ConsumeTriggered -= OnConsumeTriggered;
            View.FlowCompleted -= OnFlowCompleted;
        }

        private IPromise PlayGame()
        {
            // Each Then waits for the promise returned by the previous step. GetDataFromServer
            // only starts the request; the next step returns _chestDataResponsePromise, which
            // HandleServerResponse resolves with the parsed rewards, and that value flows into
            // RevealChestReward.
            return WaitForChestSelection()
                .Then(() =>
                {
                    GetDataFromServer();
                })
                .Then(() => { return WaitForServerResponse(); })
                .Then(data => { return RevealChestReward(data); })
                .Then(() => { return WaitForConsumeRewardTrigger(); })
                .Then(() => { return UpdatePlayerBalance(); })
                .Then(() => { return WaitForFlowCompletion(); });
        }

        private void OnChestSelected()
        {
            // A selection after the first one is ignored, because a second Resolve on a settled
            // promise would throw.
            if (!_chestSelectedPromise.IsPending())
            {
                return;
            }

            _chestSelectedPromise.Resolve();
        }

        private void OnConsumeTriggered()
        {
            if (!_consumeRewardPromise.IsPending())
            {
                return;
            }

            _consumeRewardPromise.Resolve();
        }

        private void OnFlowCompleted()
        {
            if (!_flowCompletedPromise.IsPending())
            {
                return;
            }

            _flowCompletedPromise.Resolve();
        }

        private IPromise WaitForChestSelection()
        {
            return _chestSelectedPromise;
        }

        private IPromise WaitForConsumeRewardTrigger()
        {
            return _consumeRewardPromise;
        }

        private void GetDataFromServer()
        {
            CkmClient.GetAndClaimMiniGameAfterPurchase(HandleServerResponse, SERVER_REQUEST_RETRIES_COUNT);
        }

        private void HandleServerResponse(Mgap3ChestsResponse response)
        {
            // Three outcomes: a null or invalid response; a valid response whose status is None or
            // whose chest rewards are missing or fail IsDataValid; or good data. Only the last
            // resolves the data promise, so in the other cases the chain stays waiting at
            // WaitForServerResponse and CompleteGame is not reached.
            string logMessage = string.Empty;

            if (response == null || !response.IsValid)
            {
                // A connection failure is only logged; any other invalid response is also reported
                // to Crashlytics and shown to the player as a timed restart message.
                if (response != null && response.IsConnectionFailure)
                {
                    logMessage = "Failed to get MGAP data - Connection failure";
                    Debugger.Log(logMessage, Debugger.LogLevelType.Error);
                }
                else
                {
                    logMessage = "Failed to get MGAP data - Invalid response";
                    Debugger.Log(logMessage, Debugger.LogLevelType.Error);

                    // The response can be null on this branch, so it is written to the Crashlytics
                    // log only when present.
                    if (response != null)
                    {
                        Crashlytics.Log(response.ToString());
                    }

                    CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.MiniGameAfterPurchase3Chests, "InvalidResponse", logMessage);

                    PopupManager.ShowTextMessage(SERVER_RESPONSE_FAILURE_MESSAGE, false, SERVER_RESPONSE_FAILURE_MESSAGE_TIMEOUT);
                }
            }
            else if (response.MgapStatus == DataTypes.MiniGames.MgapStatus.None || response.ChestsRewards == null || !response.ChestsRewards.IsDataValid())
            {
                logMessage = "Failed to get MGAP data - Received response, but data is invalid";
                Debugger.Log(logMessage, Debugger.LogLevelType.Error);
                Crashlytics.Log(response.ToString());

                CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.MiniGameAfterPurchase3Chests, "InvalidData", logMessage);

                PopupManager.ShowTextMessage(SERVER_RESPONSE_FAILURE_MESSAGE, false, SERVER_RESPONSE_FAILURE_MESSAGE_TIMEOUT);
            }
            else
            {
                // The wrapper is kept in _chestsData for the balance update and the analytics
                // event that run after the reveal.
                _chestsData = new MiniGameAfterPurchase3ChestsReward(response.ChestsRewards);
                _chestDataResponsePromise.Resolve(_chestsData);
            }
        }

        private IPromise<MiniGameAfterPurchase3ChestsReward> WaitForServerResponse()
        {
            return _chestDataResponsePromise;
        }

        private IPromise RevealChestReward(MiniGameAfterPurchase3ChestsReward data)
        {
            // The reveal is not awaited: a resolved promise is returned at once, and the chain
            // then waits for the view's consume trigger.
            View.RevealRewards(data);
            return Promise.Resolved();
        }

        private IPromise WaitForFlowCompletion()
        {
            return _flowCompletedPromise;
        }

        private IPromise UpdatePlayerBalance()
        {
            // Cash and spins are not added from the reward amount; the cash display and spin bar
            // are set from the client's latest player image, and cash also plays a win sound.
            // Powerup rewards activate the powerup object carried by the reward, and any other
            // reward type changes nothing here.
            MiniGameAfterPurchaseChestReward wonReward = _chestsData.RewardWon;

            switch (wonReward.GetRewardType())
            {
                case MiniGameAfterPurchaseRewardType.Cash:
                    JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.WheelWinCashLarge, false, 0f, 1f);
                    JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash, true, false);
                    break;
                case MiniGameAfterPurchaseRewardType.Spins:
                    JellySingletonHolder<SpinBar, SpinBar>.Instance.UpdateSpinsBarVisual(CkmClient.LatestPlayerImage.Spins, true);
                    break;
                case MiniGameAfterPurchaseRewardType.PowerUpSpinCap:
                    PowerupManager.ActivatePowerup(wonReward.SpinCapPowerup);
                    break;
                case MiniGameAfterPurchaseRewardType.PowerUpSpinRegeneration:
                    PowerupManager.ActivatePowerup(wonReward.SpinRegenerationPowerup);
                    break;
            }

            return Promise.Resolved();
        }

        private void CompleteGame()
        {
            MiniGameAfterPurchase3ChestsPlayedSignal.Dispatch();
            LogMiniGameEnd();
        }

        void LogMiniGameEnd()
        {
            // No analytics event is sent when no valid server data was received.
            if (_chestsData == null)
            {
                return;
            }

            // Analytics errors are logged and swallowed, so they cannot disturb the flow; the
            // played signal has already been dispatched by this point.
            try
            {
                Dictionary<string, long> prizeWonJson = GetPrizeJson(_chestsData.RewardWon);
                Dictionary<string, long> prizeWonNotReceivedJson = GetPrizeNotReceivedJson(_chestsData.RewardsMissed);

                MiniGameEndData message =
                    new MiniGameEndData(
                        AnalyticsMinGameType.MGAP,
                        AnalyticsMinGameName.ThreeChests,
                        -1,
                        -1,
                        3,
                        -1,
                        prizeWonJson,
                        prizeWonNotReceivedJson);

                AnalyticsManager.LogMiniGameEnd(message);
            }
            catch (Exception e)
            {
                Debugger.Log("MGAP 3 chests Log Mini Game End exception: " + e, Debugger.LogLevelType.Error);
            }
        }

        public Dictionary<string, long> GetPrizeJson(MiniGameAfterPurchaseChestReward rewardData)
        {
            if (rewardData == null)
            {
                return null;
            }

            Dictionary<string, long> prize = GetJsonEntry(rewardData);

            return prize;
        }

        private Dictionary<string, long> GetJsonEntry(MiniGameAfterPurchaseChestReward rewardData)
        {
            // Produces at most one entry, checking Valuable first, then the spin cap powerup, then
            // the spin regeneration powerup; a reward with none of them yields an empty
            // dictionary. Powerup values are ints widened to long, for example a spin cap of 50
            // becomes SpinCap → 50.
            Dictionary<string, long> result = new Dictionary<string, long>();

            if (rewardData.Valuable != null)
            {
                string key = rewardData.Valuable.Type.ToString();
                long value = rewardData.Valuable.Amount;
                result.Add(key, value);
            }
            else if (rewardData.SpinCapPowerup != null)
            {
                string key = PowerupType.SpinCap.ToString();
                int value = rewardData.SpinCapPowerup.Cap;
                result.Add(key, value);
            }
            else if (rewardData.SpinRegenerationPowerup != null)
            {
                string key = PowerupType.SpinRegeneration.ToString();
                int value = rewardData.SpinRegenerationPowerup.SpinsToAdd;
                result.Add(key, value);
            }

            return result;
        }

        public Dictionary<string, long> GetPrizeNotReceivedJson(List<MiniGameAfterPurchaseChestReward> missedRewardsData)
        {
            // Returns null for a null or empty list rather than an empty dictionary; entries are
            // merged in list order.
            if (missedRewardsData == null || missedRewardsData.Count <= 0)
            {
                return null;
            }

            // Init dict
            Dictionary<string, long> prizeNotReceivedJson = new Dictionary<string, long>();

            foreach (MiniGameAfterPurchaseChestReward reward in missedRewardsData)
            {
                Dictionary<string, long> rewardData = GetJsonEntry(reward);

                // Rewards that carry no valuable or powerup produce no entry and are skipped.
                if (rewardData.IsNullOrEmpty())
                {
                    continue;
                }

                KeyValuePair<string, long> kvpReward = rewardData.First();

                // Example: two missed rewards that both map to key K, with amounts 500 and 200,
                // give K → 500 for the first and, because K is already present, K_2 → 200 for the
                // second.
                if(prizeNotReceivedJson.ContainsKey(kvpReward.Key))
                {
                    //Handle reward duplicates- change key name
                    string keyName = kvpReward.Key + JSON_DICTIONARY_KEY_SUFFIX;
                    long value = kvpReward.Value;

                    rewardData.Remove(kvpReward.Key);
                    rewardData.Add(keyName, value);
                }

                // The accumulated dictionary is rebuilt with the new entry appended, preserving
                // the keys and values gathered so far.
                prizeNotReceivedJson = prizeNotReceivedJson.Concat(rewardData).ToDictionary(x => x.Key, x => x.Value);
            }

            return prizeNotReceivedJson;
        }

        #endregion //Private Methods

        protected void Update()
        {
            // Advances the promise timer by the frame's elapsed time; Unity calls Update on the
            // mediator once per frame.
            _promiseTimer.Update(Time.deltaTime);
        }
    }
}
