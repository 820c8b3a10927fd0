/*
 * Moves the player from a completed island to the next one. Execute retains the command, locks
 * input and sends the completion request with friend ids. The response then passes through a
 * promise chain that validates it, updates economy, tracking and bet-wheel prices, and adjusts the
 * wheel. The chain then plays the map-and-ship coroutine, runs the treasure sequence and syncs the
 * wheel visuals. The maximum bet multiplier is read before the request and again after the new
 * prices are set, and DoneSuccess shows a popup when it grew. Any rejection skips the remaining
 * steps and ends in DoneFail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Managers;
using Assets.Scripts.Statistics;
using Assets.Scripts.Utils;
using Assets.Scripts.Web_Service;
using Assets.Scripts.Wheel.Interfaces;
using JellyTools;
using JellyTools.Utils;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.GameElements;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.PopupsService;
using PirateKings.GUI;
using PirateKings.Input;
using RSG;
using strange.extensions.command.impl;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Commands.Gameplay
{
    public class CompleteIslandCommand : Command
    {
        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IPirateKingsWheel Wheel { get; set; }

        [Inject]
        public IWheelBetsController WheelBetsController { get; set; }

        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        [Inject]
        public UserTrackingManager UserTrackingManager { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        [Inject]
        public Signals.Gameplay.Islands.CompleteIslandSignal SourceSignal { get; set; }

        [Inject]
        public CKMClient CkmClient { get; set; }

        private InputLockObject _inputLock;


        /// <summary>
        /// Read in Execute before the request. It is compared with _maxMultiplierAfter, set in
        /// UpdateBetWheelsData, to decide on the new-multiplier popup.
        /// </summary>
        private int _maxMultiplierBefore;

        private int _maxMultiplierAfter;


        public CompleteIslandCommand()
        {
        }


        public override void Execute()
        {
            Retain();
            LockInput();
            string[] friendIds = GetFriendIds();

            _maxMultiplierBefore = WheelBetsController.CurrentMaxBetMultiplier;

            CkmClient.CompleteIslandRequest(friendIds)
                .Then(ProcceedCompleteIslandResponse)
                .Then(UpdateGameData)
                .Then(UpdateBetWheelsData)
                .Then(AdjustToNewIsland)
                .Then(BeginGoToNextIslandSequence)
                .Then(FinishGoToNextIslandSequence)
                .Then(response => FinalizeWheelSwitch())
                .Then(CheckForNewMultiplier)
                .Done(DoneSuccess, DoneFail);
        }

        private string[] GetFriendIds()
        {
            // Stays null when the prelogin data says not to send Facebook ids, and that null is
            // what goes to the completion request.
            string[] friendIds = null;

            var preloginManager = JellyServiceLocator.PreloginManager;

            if (!preloginManager.Data.DontSendFacebookIdsToServer)
            {
                friendIds = JellyServiceLocator.PirateKingsFacebook.PlayingFriendsIds;
            }

            return friendIds;
        }

        private void DoneSuccess(bool displayNewMultiplier)
        {
            UnlockInput();

            if (displayNewMultiplier)
            {
                ShowNewMultiplierPopup();
            }


            Release();
        }

        private void ShowNewMultiplierPopup()
        {
            NewWheelBetMultiplierPopupData newWheelBetMultiplierPopupData = new NewWheelBetMultiplierPopupData(_maxMultiplierAfter);
            PopupManager.ShowPopup(PopupNamesType.NewWheelBetMultiplier, newWheelBetMultiplierPopupData);
        }

        private void DoneFail(Exception e)
        {
            // A null exception is tolerated; input is still unlocked and the command fails.
            if (e != null)
            {
                Debugger.Log(e.Message, Debugger.LogLevelType.Error);
            }

            UnlockInput();
            Fail();
        }

        private void LockInput()
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.None, nameof(CompleteIslandCommand), "MoveToNextIsland"));
        }

        private void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
            // Clears the modal state as well as the lock, on both the success and the failure
            // path.
            InputManager.ClearModal();
        }

        private IPromise<FinishIslandResponse> ProcceedCompleteIslandResponse(FinishIslandResponse response)
        {
            // The checks run in this order, so a connection failure is reported even when the
            // response is also invalid. The island check protects the later steps, which all read
            // response.Island.
            if (response.IsConnectionFailure)
            {
                return Promise<FinishIslandResponse>.Rejected(new Exception("Can't Complete Island. Connection fail."));
            }
            else if (!response.IsValid)
            {
                return Promise<FinishIslandResponse>.Rejected(new Exception("Can't Complete Island. Response is invalid. Error Code: " + response.ErrorCode));
            }
            else if (response.Island == null)
            {
                return Promise<FinishIslandResponse>.Rejected(new Exception("Can't Complete Island. Response is invalid. New Island is empty"));
            }
            else
            {
                return Promise<FinishIslandResponse>.Resolved(response);
            }
        }

        private IPromise<FinishIslandResponse> UpdateGameData(FinishIslandResponse response)
        {
            LoginResponseContainer.LoginResponse.RepairItemPriceModifier = response.RepairItemPriceModifier;
            // The previous island's economy is registered under the level before the new one; for
            // example, a new island at level 5 registers it under 4.
            CompletedIslandsDataManager.RegisterAdditionalEconomy(response.PreviousCompletedIslandEconomy, (byte)(response.Island.Level - 1));

            IslandManager.Instance.UpdateShopPrices(response.NewIslandShopPrice);

            UserTrackingManager usertracking = JellyServiceLocator.UserTrackingManager;
            // Clamped at 0, so a new island at level 0 still gives a non-negative previous level.
            // At level 5, prevLvl is 4 and newLvl is 5.
            int prevLvl = System.Math.Max(0, response.Island.Level - 1);
            int newLvl = response.Island.Level;

            usertracking.ReportIslandFinish(prevLvl);
            OpenGraph.PostCompleteIsland(prevLvl, JellyServiceLocator.PirateKingsFacebook.FirstName);

            AnalyticsManager.CurrentUserIsland = newLvl;
            AnalyticsManager.LogMoveToNewIsland(prevLvl);
            AchievementManager.OnIslandComplete(prevLvl);

            return Promise<FinishIslandResponse>.Resolved(response);
        }

        private IPromise<FinishIslandResponse> UpdateBetWheelsData(FinishIslandResponse response)
        {
            WheelBetsController.SetNewWheelPrices(response.BetWheelsData);

            // Reset to default bet in case exploit of max value bet during complete island
            WheelBetsController.ResetToDefaultBet(true);

            // Read after the new prices and the bet reset, so it reflects the new island's wheel
            // data.
            _maxMultiplierAfter = WheelBetsController.CurrentMaxBetMultiplier;

            return Promise<FinishIslandResponse>.Resolved(response);
        }

        private IPromise FinalizeWheelSwitch()
        {
            WheelBetsController.SyncWheelVisualAfterSwitch();

            return Promise.Resolved();
        }

        private IPromise<FinishIslandResponse> AdjustToNewIsland(FinishIslandResponse response)
        {
            // The wheel receives this promise along with the response, and the chain stays paused
            // until the wheel resolves it.
            Promise<FinishIslandResponse> promise = new Promise<FinishIslandResponse>();
            Wheel.AdjustToIsland(response.Island, WheelBetsController.CurrentWheelBetMultiplier, false, promise, response);

            return promise;
        }

        private IPromise<FinishIslandResponse> BeginGoToNextIslandSequence(FinishIslandResponse response)
        {
            Promise<FinishIslandResponse> promise = new Promise<FinishIslandResponse>();
            // NextIslandSequence resolves this promise with the response as its very last step, so
            // the treasure sequence only starts after the whole animation.
            CoroutineService.StartCoroutine(NextIslandSequence(response.Island, promise, response));
            return promise;
        }

        private IEnumerator NextIslandSequence(PlayerIsland nextIsland, Promise<FinishIslandResponse> endPromise, FinishIslandResponse response)
        {
            JellyServiceLocator.GameplayEventBus.ReportFinishIslandSequenceStarted();
            FinishIslandTreasure.Instance.IsPlaying = true;

            IslandManager.Instance.PlayerIsland.CollectAllStars(false);

            // Clears the island name, side menu, top-right menu and navigation buttons off the
            // screen before the map appears.
            IslandNameView.Instance.Hide();
            HideSideMenu();
            HideTopRightMenu();
            HideNavigationButtons();
            IslandNameView.Instance.gameObject.SetActive(false);

            // Started without waiting, so the shop hides while the sequence carries on.
            CoroutineService.StartCoroutine(JellyServiceLocator.IslandShop.SetIslandShopVisibility(false));

            IslandManager.Instance.Waves.Stop();
            // The waves are stopped and their particles swapped for an empty set until Waves.Play
            // restarts them near the end.
            IslandManager.Instance.Waves.SetParticles(GameManager.Instance.EmptyParticles, 0);

            // The map popup is built from the prefab and container carried by the source signal
            // and placed at the container's origin.
            NextIslandMapPopup map = (NextIslandMapPopup)JBMonoHelper.HelperGameObject.InstantiatePrefab(SourceSignal.NextIslandPopupPrefab);
            map.transform.parent = SourceSignal.NextIslandPopupContainer;
            map.transform.localPosition = Vector3.zero;

            yield return CoroutineService.StartCoroutine(map.Show(false));
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.OpenMap);

            yield return new WaitForSeconds(map.NextIslandMap.FoldingTime);
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.ShipSail);

            // The old island moves away, and the new island starts loading in a separate coroutine
            // that is not awaited. The load loop below polls its progress instead.
            IslandManager.Instance.PlayerIsland.MoveIsland(true);

            CoroutineService.StartCoroutine(IslandManager.Instance.UpdatePlayerIsland(nextIsland, null));
            IslandManager.Instance.PlayerIsland.InitializeFlag(false);

            FinishIslandTreasure.Instance.ShowChest();

            // This is the moment the ship animation ends, less 0.3 s. For example, a 1 s delay and
            // a 4 s clip give 4.7 s from now, and the 0.3 s wait after ReturnIsland brings it to 5
            // s.
            float shipFinishTime = Time.time + map.NextIslandMap.ShipAnimationDelay + map.NextIslandMap.Ship.clip.length - 0.3f;

            var progress = IslandManager.Instance.PlayerIsland.GetIslandLoadProgress();
            // Polls load progress every frame and shows it on the map until it reaches 1. If
            // loading outlasts the ship animation, the next loop exits at once.
            while (progress < 1f)
            {
                progress = IslandManager.Instance.PlayerIsland.GetIslandLoadProgress();
                map.NextIslandMap.SetLoadingText(progress);
                yield return new WaitForEndOfFrame();
            }

            while (Time.time < shipFinishTime)
            {
                yield return new WaitForEndOfFrame();
            }

            IslandManager.Instance.PlayerIsland.ReturnIsland(false);
            yield return new WaitForSeconds(0.3f);

            // Fixed waits pace the rest: 1 s to the arrival sound, 2 s to the second drop sound
            // with the map close and chest opening, 1 s to the flag, and 1 s to the island name.
            map.Lower();
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.MapDrop1);

            yield return new WaitForSeconds(1f);
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.ArriveToIsland);

            yield return new WaitForSeconds(2f);
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.MapDrop2);

            map.Close();

            FinishIslandTreasure.Instance.OpenChest();

            yield return new WaitForSeconds(1f);
            IslandManager.Instance.PlayerIsland.ShowFlag();

            yield return new WaitForSeconds(1f);

            // The name view was hidden and deactivated at the start of the sequence; its hide lock
            // is cleared before Show is started again.
            IslandNameView.Instance.ClearHideLock();
            CoroutineService.StartCoroutine(IslandNameView.Instance.Show(GameManager.Instance.PlayerMetadata));
            IslandManager.Instance.Waves.Play();

            // Input is freed here, before the treasure sequence and the wheel sync run;
            // DoneSuccess or DoneFail later unlocks the same lock object again.
            JellyServiceLocator.InputManager.UnlockInput(_inputLock);
            JellyServiceLocator.InputManager.ClearModal();

            JellyServiceLocator.GameplayEventBus.ReportFinishIslandSequenceEnd();
            endPromise.Resolve(response);
        }

        private IPromise<FinishIslandResponse> FinishGoToNextIslandSequence(FinishIslandResponse response)
        {
            Promise<FinishIslandResponse> promise = new Promise<FinishIslandResponse>();
            FinishIslandTreasure.Instance.FinishTreasureSequence(promise, response);
            return promise;
        }

        private IPromise<bool> CheckForNewMultiplier()
        {
            // Strictly greater, so an unchanged maximum shows no popup, while a rise from 10 to 20
            // shows the popup with 20.
            bool displayNewMultiplier = _maxMultiplierAfter > _maxMultiplierBefore;
            return Promise<bool>.Resolved(displayNewMultiplier);
        }

        private IMainMenuInteractionInterface SideMenuController => JellyServiceLocator.MainMenuInterface;


        private void HideSideMenu(bool animate = true)
        {
            if (SideMenuController.IsTabVisible)
            {
                // The open button colliders are disabled together with hiding the tab; nothing
                // happens when the tab is already hidden.
                JellyServiceLocator.MainMenuInterface.EnableOpenButtonColliders(false);
                SideMenuController.HideSideMenuTab(animate);
            }
        }

        public void HideTopRightMenu(bool animate = true)
        {
            if (SourceSignal.TopRightMenuSlider.IsVisible)
            {
                SourceSignal.TopRightMenuSlider.SlideOut(animate);
                JellyServiceLocator.GameplayEventBus.ReportHideTopRightMenu();
            }
        }

        public void HideNavigationButtons()
        {
            if (SourceSignal.SlotNavButton != null)
            {
                SourceSignal.SlotNavButton.Hide();
            }

            if (SourceSignal.MapNavButton != null)
            {
                SourceSignal.MapNavButton.Hide();
                // The flag on GUIManager records that the map button was hidden by this sequence.
                GUIManager.Instance.IsMapNavButtonHidden = true;
            }
        }
    }
}
