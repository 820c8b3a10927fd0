/*
 * Starts the pick-until-fail minigame. With input locked, the input manager off and GUI raycasts
 * disabled, it logs the analytics start and runs a chain: teaser camera, intro animation, blast,
 * instant leaves cover and the start popup. On success only the input lock is released; the input
 * manager and raycasts stay off until later minigame commands turn them back on. On failure it
 * undoes all of this and turns the teaser camera off.
 */
using JellyTools.Firebase.Crashlytics;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Input;
using RSG;
using strange.extensions.command.impl;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Commands.MiniGames
{
    public class EnterMiniGamePickUntilFailCommand : Command
    {
        [Inject] public IMiniGameFxManager MiniGameFxManager { get; set; }
        [Inject] public ILegacyInputManager InputManager { get; set; }
        [Inject] public IGuiRaycastService GuiRaycastService { get; set; }
        
        /// <summary>
        /// Single slot: LockInput overwrites it, so OpenPopupAndWaitForClose unlocks before locking
        /// again.
        /// </summary>
        InputLockObject _inputLock;

        public override void Execute()
        {
            Retain();
            LockInput(InputMode.None, "Show MiniGame Intro");
            InputManager.Enabled = false;
            GuiRaycastService.DisableAllGuiRaycastGroups();
            AnalyticsManager.LogMiniGameStart(AnalyticsMinGameType.MGPUF, AnalyticsMinGameName.Easter);

            EnableTeaserCamera()
                .Then(PlayIntroAnimation) 
                .Then(PlayBlastAnimation)
                .Then(CoverScreenWithLeaves)
                .Then(OpenPopupAndWaitForClose)
                .Catch(OnFailed)
                .Done(OnSuccess);
        }

        private void OnFailed(System.Exception exception)
        {
            // Called directly because a failure skips the remaining chain steps; its resolved
            // promise is not used.
            DisableTeaserCamera();
            Debugger.Log(exception.Message, Debugger.LogLevelType.Error);
            UnlockInput();
            InputManager.Enabled = true;
            GuiRaycastService.EnableAllGuiRaycastGroups();
            Fail();
        }

        private void OnSuccess()
        {
            // Releases the UGUI-only lock taken for the start popup.
            UnlockInput();
            Release();
        }

        IPromise PlayIntroAnimation()
        {
            return MiniGameFxManager.PlayEnterMiniGameAnimation();
        }

        IPromise CoverScreenWithLeaves()
        {
            MiniGameFxManager.CoverLeavesInstantly();
            return Promise.Resolved();
        }

        IPromise PlayBlastAnimation()
        {
            return MiniGameFxManager.PlayBlast();
        }

        IPromise OpenPopupAndWaitForClose()
        {
            // Trades the full lock for a UGUI-only one so the start popup can be used; the chain
            // then waits on the popup's promise.
            UnlockInput();
            LockInput(InputMode.UGuiOnly, "Easter MiniGame Start Popup");
            return MiniGameFxManager.ShowMiniGameStartPopup();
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
        
        public void LockInput(InputMode inputMode, string inputLockRequest)
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(
                inputMode,
                typeof(EnterMiniGamePickUntilFailCommand).Name,
                inputLockRequest));
        }

        public void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }
    }
}
