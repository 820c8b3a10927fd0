/*
 * Finishes the pick-until-fail minigame as one promise chain: turn on the teaser camera, open the
 * end popup and wait for the server to confirm the player's claim. Then play the claim and
 * leaves-cover animations, close the popup and unload the minigame scene. Last, re-enable the
 * world and GUI cameras and input, uncover the leaves and turn off the teaser camera. Any
 * exception in a step skips the rest and goes to OnFailed. Both outcomes unlock input, re-enable
 * GUI raycasts, drop the claim listener and dispatch the end signal; only the final call differs,
 * Fail or Release.
 */
using JellyTools.Firebase.Crashlytics;
using PirateKings.Alliance;
using PirateKings.Analytics.FlowResult;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Assets.Scripts.Framework.MiniGames.PackUntilFail;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Framework.CurrencyTypes;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.DataTypes.MiniGames.PickUntilFail;
using PirateKings.Framework.Models;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.MiniGames;
using PirateKings.Input;
using PirateKings.Server.CKMDataClasses.MessageDefs;
using PirateKings.Utils;
using RSG;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using XftWeapon;

namespace PirateKings.Assets.Scripts.Framework.Commands.MiniGames
{
    public class CompleteMiniGamePickUntilFailCommand : Command
    {
        //SERVICES
        [Inject] public IMiniGameFxManager MiniGameFxManager { get; set; }
        [Inject] public IMiniGameManager MiniGameManager { get; set; }
        [Inject] public ILegacyInputManager InputManager { get; set; }
        [Inject] public IGameCameraService CameraService { get; set; }
        [Inject] public CKMClient CkmClient { get; set; }
        [Inject] public ClaimMiniGamePickUntilFailSignal ClaimMiniGamePickUntilFailSignal { get; set; }
        [Inject] public IGuiRaycastService GuiRaycastService { get; set; }
        [Inject] public EndMiniGamePickUntilFailSignal EndMiniGamePickUntilFailSignal { get; set; }
        [Inject] public MiniGamePickUntilFailData MiniGameData { get; set; }

        //MEMBERS
        InputLockObject _inputLock;
        /// <summary>
        /// Stops more than one claim from being sent. It is cleared only after an invalid response
        /// so the player can claim again, and it stays set after success.
        /// </summary>
        bool _isClaimInProgress;
        /// <summary>
        /// Resolved by the first valid claim response; WaitForClaim hands it to the chain, which
        /// moves on at once if it was already resolved.
        /// </summary>
        readonly Promise _onClaimResponsePromise = new Promise();

        public override void Execute()
        {
            // Keeps the command alive until OnSuccess or OnFailed, because the chain finishes
            // asynchronously.
            Retain();
            LockInput(InputMode.None, "Complete MiniGame");

            // The claim listener stays attached for the whole chain; only OnSuccess and OnFailed
            // remove it.
            SubscribeToEvents();
            EnableTeaserCamera()
                .Then(OpenMiniGameEndPopup)
                .Then(WaitForClaim)
                .Then(PlayClaimAnimation)
                .Then(PlayLeavesCoverAnimation)
                .Then(CloseMiniGameEndPopup)
                .Then(UnloadMiniGameScene)
                .Then(EnableWorldCamera)
                .Then(PlayLeavesUncoverAnimation)
                .Then(DisableTeaserCamera)
                .Catch(OnFailed)
                .Done(OnSuccess);
        }

        private void OnFailed(System.Exception exception)
        {
            Debugger.Log(exception.Message, Debugger.LogLevelType.Error);
            CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.MiniGamePickUntilFail, "CaughtException", exception.Message);

            UnlockInput();
            // Raycast groups are re-enabled on failure too, undoing the disable done by
            // EnterMiniGamePickUntilFailCommand.
            GuiRaycastService.EnableAllGuiRaycastGroups();
            UnsubscribeFromEvents();
            EndMiniGamePickUntilFailSignal.Dispatch();
            Fail();
        }

        private void OnSuccess()
        {
            UnlockInput();
            GuiRaycastService.EnableAllGuiRaycastGroups();
            UnsubscribeFromEvents();
            EndMiniGamePickUntilFailSignal.Dispatch();
            Release();
        }

        void SubscribeToEvents()
        {
            ClaimMiniGamePickUntilFailSignal.AddListener(OnClaimRequested);
        }

        void UnsubscribeFromEvents()
        {
            ClaimMiniGamePickUntilFailSignal.RemoveListener(OnClaimRequested);
        }

        IPromise PlayLeavesCoverAnimation()
        {
            return MiniGameFxManager.PlayCoverLeavesAnimation();
        }

        IPromise PlayLeavesUncoverAnimation()
        {
            return MiniGameFxManager.PlayUncoverLeavesAnimation();
        }

        IPromise EnableTeaserCamera()
        {
            MiniGameFxManager.SetTeaserCameraEnabled(true);
            return Promise.Resolved();
        }

        IPromise DisableTeaserCamera()
        {
            MiniGameFxManager.SetTeaserCameraEnabled(false);
            return Promise.Resolved();
        }

        IPromise OpenMiniGameEndPopup()
        {
            // Read before any claim, so the popup gets the cash total from before the minigame
            // reward.
            long preMiniGameTotalCash = CkmClient.LatestPlayerImage.Cash;
            // Swaps the full lock taken in Execute for a UGUI-only lock so the popup's buttons can
            // be pressed.
            UnlockInput();
            _inputLock = InputManager.LockInput(new InputLockRequest(
                InputMode.UGuiOnly,
                "Easter MiniGame End Popup",
                "Easter MiniGame End Popup"));

            MiniGameFxManager.ShowMiniGameEndPopup(preMiniGameTotalCash, MiniGameData);
            return Promise.Resolved();
        }

        private void OnClaimRequested()
        {
            // NOTE: on very few phones a racing condition may trigger the claim twice, this will
            // prevent this. More phones with thse problems can probable claim even more times.
            if (_isClaimInProgress)
            {
                return;
            }

            _isClaimInProgress = true;
            CkmClient.ClaimMiniGamePickUntilFail(response =>
            {
                string error = string.Empty;
                // A null response is treated as invalid. The flag is cleared so a new claim
                // request can retry, and the promise stays pending.
                if (response == null || !response.IsValid)
                {
                    _isClaimInProgress = false;
                    // Connection failures are only logged locally. Other invalid responses,
                    // including null, are also sent to Crashlytics, with the response text when
                    // there is one.
                    if (response != null && response.IsConnectionFailure)
                    {
                        error = "Failed to claim MGPUF data - Connection failure";
                        Debugger.Log(error, Debugger.LogLevelType.Error);
                    }
                    else
                    {
                        error = "Failed to claim MGPUF data - Invalid response";
                        Debugger.Log(error, Debugger.LogLevelType.Error);
                        if (response != null)
                        {
                            Fabric.Crashlytics.Crashlytics.Log(response.ToString());
                        }
                        CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.MiniGamePickUntilFail, "InvalidResponse", error);
                    }
                }
                else
                {
                    // On success, the GUI cash display is updated from the player image before the
                    // chain is allowed to move on.
                    GUIManager.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash, true);
                    _onClaimResponsePromise.Resolve();
                }
            });
        }

        IPromise WaitForClaim()
        {
            return _onClaimResponsePromise;
        }

        IPromise CloseMiniGameEndPopup()
        {
            MiniGameFxManager.HideMiniGameEndPopup();
            return Promise.Resolved();
        }

        IPromise UnloadMiniGameScene()
        {
            return MiniGameManager.UnloadMiniGame(MiniGameNameType.PickUntilFail);
        }

        IPromise PlayClaimAnimation()
        {
            return MiniGameFxManager.PlayMiniGameEndPopupClaimAnimation();
        }

        IPromise EnableWorldCamera()
        {
            // These are the same three cameras that LoadAndPlayMiniGamePickUntilFailCommand
            // disables when the minigame loads.
            var disabledCameras = new[] { GameCameraType.World, GameCameraType.Gui, GameCameraType.TkGui };
            CameraService.EnableCameras(disabledCameras);
            // Turns the input manager back on after EnterMiniGamePickUntilFailCommand disabled it.
            InputManager.Enabled = true;
            return Promise.Resolved();
        }

        public void LockInput(InputMode inputMode, string inputLockRequest)
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(
                inputMode,
                typeof(CompleteMiniGamePickUntilFailCommand).Name,
                inputLockRequest));
        }

        public void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }
    }
}
