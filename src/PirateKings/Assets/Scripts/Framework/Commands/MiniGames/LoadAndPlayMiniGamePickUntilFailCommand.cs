/*
 * Loads and runs the pick-until-fail minigame scene. Behind a loader and a full input lock, it
 * loads the scene, turns off the world and GUI cameras, hides the loader, uncovers the leaves and
 * turns off the teaser camera. It then unlocks input and waits for the minigame-played signal.
 * Both outcomes unlock input and remove the signal listener; failure also hides the loader before
 * Fail, and success calls Release.
 */
using JellyTools.Firebase.Crashlytics;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.MiniGames;
using PirateKings.Input;
using PirateKings.Utils;
using RSG;
using strange.extensions.command.impl;
using UnityEngine;
using XftWeapon;

namespace PirateKings.Assets.Scripts.Framework.Commands.MiniGames
{
    public class LoadAndPlayMiniGamePickUntilFailCommand : Command
    {
        [Inject] public IMiniGameFxManager MiniGameFxManager { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public IMiniGameManager MiniGameManager { get; set; }
        [Inject] public ILegacyInputManager InputManager { get; set; }
        [Inject] public IGameCameraService CameraService { get; set; }
        [Inject] public PickUntilFailMiniGamePlayedSignal PickUntilFailMiniGamePlayedSignal { get; set; }

        InputLockObject _inputLock;
        /// <summary>
        /// Resolved by the first minigame-played signal; the IsPending check ignores any later
        /// signals.
        /// </summary>
        readonly Promise _waitingForMiniGameEndPromise = new Promise();

        public override void Execute()
        {
            Retain();
            // The listener is added before loading so a played signal is caught whenever it comes;
            // if it arrives early, WaitForMiniGameEnd returns an already resolved promise.
            SubscribeToEvents();
            LockInput(InputMode.None, "Load MiniGame");
            PopupManager.ShowLoader();

            LoadMiniGameScene()
            .Then(DisableWorldCamera)
            .Then(PopupManager.HideLoader)
            .Then(PlayLeavesUncoverAnimation)
            .Then(DisableTeaserCamera)
            .Then(WaitForMiniGameEnd)
            .Catch(OnFailed)
            .Done(OnSuccess);
        }

        void SubscribeToEvents()
        {
            PickUntilFailMiniGamePlayedSignal.AddListener(OnMiniGameEnded);
        }

        void UnsubscribeFromEvents()
        {
            PickUntilFailMiniGamePlayedSignal.RemoveListener(OnMiniGameEnded);
        }

        private void OnFailed(System.Exception exception)
        {
            Debugger.Log(exception.Message, Debugger.LogLevelType.Error);
            // Hidden again here because a failure during loading skips the chain's HideLoader
            // step.
            PopupManager.HideLoader();
            UnlockInput();
            UnsubscribeFromEvents();
            Fail();
        }

        private void OnSuccess()
        {
            UnlockInput();
            UnsubscribeFromEvents();
            Release();
        }

        IPromise LoadMiniGameScene()
        {
            return MiniGameManager.LoadMiniGame(MiniGameNameType.PickUntilFail);
        }
   
        IPromise PlayLeavesUncoverAnimation()
        {
            return MiniGameFxManager.PlayUncoverLeavesAnimation();
        }

        IPromise DisableTeaserCamera()
        {
            MiniGameFxManager.SetTeaserCameraEnabled(false);
            return Promise.Resolved();
        }

        IPromise DisableWorldCamera()
        {
            // These three cameras are turned back on by the EnableWorldCamera step of
            // CompleteMiniGamePickUntilFailCommand.
            var disabledCameras = new[] { GameCameraType.World, GameCameraType.Gui, GameCameraType.TkGui };
            CameraService.DisableCameras(disabledCameras);
            return Promise.Resolved();
        }
 
        IPromise WaitForMiniGameEnd()
        {
            // Input is unlocked before waiting so the player can play; the chain continues only
            // once OnMiniGameEnded resolves the promise.
            UnlockInput();
            return _waitingForMiniGameEndPromise;
        }

        private void OnMiniGameEnded()
        {
            // Ignores the signal once the promise is resolved, so a second dispatch does nothing.
            if (!_waitingForMiniGameEndPromise.IsPending())
            {
                return;
            }

            _waitingForMiniGameEndPromise.Resolve();
        }
        public void LockInput(InputMode inputMode, string inputLockRequest)
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(
                inputMode,
                typeof(LoadAndPlayMiniGamePickUntilFailCommand).Name,
                inputLockRequest));
        }

        public void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }
    }
}
