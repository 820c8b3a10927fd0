/*
 * Plays the gift minigame that follows a three-chest purchase. It disables GUI raycasts and the
 * input manager, takes a full input lock, logs the analytics start and listens for the
 * minigame-played signal. A chain then waits a short delay, loads the scene behind a loader, hides
 * the loader, unlocks input and waits for the signal. Raycasts and the input manager stay off
 * after success; MiniGameAfterPurchase3ChestsProcessResultsCommand turns them back on.
 */
using PirateKings.Analytics.FlowResult;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Assets.Scripts.Framework.Signals.MiniGames;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.Services;
using PirateKings.Input;
using PirateKings.Utils;
using RSG;
using strange.extensions.command.impl;
using UnityEngine;
using XftWeapon;

namespace PirateKings.Assets.Scripts.Framework.Commands.MiniGames
{
    public class MiniGameAfterPurchase3ChestsPlayCommand : Command
    {
        /// <summary>
        /// The delay passed to CoroutineService.WaitFor before the scene starts loading.
        /// </summary>
        private const float DELAY_TIME = 0.5f;
        
        [Inject] public ILegacyInputManager InputManager { get; set; }
        [Inject] public IGuiRaycastService GuiRaycastService { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject] public IMiniGameManager MiniGameManager { get; set; }
        [Inject] public MiniGameAfterPurchase3ChestsPlayedSignal MiniGameAfterPurchase3ChestsPlayedSignal { get; set; }
        [Inject] public ICoroutineService CoroutineService { get; set; }

        /// <summary>
        /// Resolved by the first minigame-played signal; the IsPending check in OnMiniGameEnded
        /// drops any later one.
        /// </summary>
        readonly Promise _waitingForMiniGameEndPromise = new Promise();

        InputLockObject _inputLock;

        public override void Execute()
        {
            Retain();
            GuiRaycastService.DisableAllGuiRaycastGroups();
            LockInput(InputMode.None, "Play MiniGame After Purchase 3 Chests");
            AnalyticsManager.LogMiniGameStart(AnalyticsMinGameType.MGAP, AnalyticsMinGameName.ThreeChests);
            InputManager.Enabled = false;

            // Subscribed before the chain starts, so a signal sent before WaitForMiniGameEnd still
            // resolves the promise, and the chain then passes straight through.
            SubscribeToEvents();

            PopupManager.ShowLoader();
            DelayUntilPurchaseAnimationEnd()
            .Then(LoadMiniGameScene)
            .Then(HideLoader)
            .Then(UnlockInput)
            .Then(WaitForMiniGameEnd)
            .Catch(OnFailed)
            .Done(OnSuccess);
        }

        void SubscribeToEvents()
        { 
            MiniGameAfterPurchase3ChestsPlayedSignal.AddListener(OnMiniGameEnded);
        }

        void UnsubscribeFromEvents()
        { 
            MiniGameAfterPurchase3ChestsPlayedSignal.RemoveListener(OnMiniGameEnded);
        }

        IPromise WaitForMiniGameEnd()
        {
            return _waitingForMiniGameEndPromise;
        }

        IPromise DelayUntilPurchaseAnimationEnd()
        {
            return CoroutineService.WaitFor(DELAY_TIME);
        }

        void OnMiniGameEnded()
        {
            if (!_waitingForMiniGameEndPromise.IsPending())
            {
                return;
            }

            _waitingForMiniGameEndPromise.Resolve();
        }

        void OnFailed(System.Exception exception)
        {
            Debugger.Log(exception.Message, Debugger.LogLevelType.Error);
            // The loader may still be showing if the failure came from the delay or the load.
            PopupManager.HideLoader();
            UnsubscribeFromEvents();
            UnlockInput();
            Fail();
        }

        void OnSuccess()
        {
            UnsubscribeFromEvents();
            UnlockInput();
            Release();
        }

        IPromise HideLoader()
        {
            PopupManager.HideLoader();
            return Promise.Resolved();
        }
        
        void LockInput(InputMode inputMode, string inputLockRequest)
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(
                inputMode,
                typeof(MiniGameAfterPurchase3ChestsPlayCommand).Name,
                inputLockRequest));
        }

        /// <summary>
        /// Returns a resolved promise so it can sit in the chain as a step; OnSuccess and OnFailed
        /// call it again with the same lock object.
        /// </summary>
        IPromise UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
            return Promise.Resolved();
        }

        IPromise LoadMiniGameScene()
        {
            // Loads the scene for the gift-after-purchase minigame; a rejection here goes to
            // OnFailed.
            return MiniGameManager.LoadMiniGame(MiniGameNameType.GiftAfterPurchase3Chests);
        }

    }
}
