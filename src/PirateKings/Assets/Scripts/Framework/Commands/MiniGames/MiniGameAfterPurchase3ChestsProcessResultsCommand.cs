/*
 * Closes the gift minigame that follows a three-chest purchase by unloading its scene under a full
 * input lock. Success and failure run the same cleanup: unlock, re-enable GUI raycasts and the
 * input manager that the play command turned off, and dispatch the end signal. They differ only in
 * calling Release or Fail.
 */
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Assets.Scripts.Framework.Signals.MiniGames;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.MiniGames;
using PirateKings.Input;
using RSG;
using strange.extensions.command.impl;
using UnityEngine;
using XftWeapon;

namespace PirateKings.Assets.Scripts.Framework.Commands.MiniGames
{
    public class MiniGameAfterPurchase3ChestsProcessResultsCommand : Command
    {
        [Inject] public ILegacyInputManager InputManager { get; set; }
        [Inject] public IGuiRaycastService GuiRaycastService { get; set; }
        [Inject] public IMiniGameManager MiniGameManager { get; set; }
        [Inject] public EndMiniGameAfterPurchase3ChestsSignal EndMiniGameAfterPurchase3ChestsSignal { get; set; }

        InputLockObject _inputLock;

        public override void Execute()
        {
            // Retained because the unload finishes asynchronously; OnSuccess or OnFailed ends the
            // command.
            Retain();
            LockInput(InputMode.None, "Process Result of MiniGame After Purchase 3 Chests");
            UnloadMiniGameScene()
                .Catch(OnFailed)
                .Done(OnSuccess);
        }

        IPromise UnloadMiniGameScene()
        {
            return MiniGameManager.UnloadMiniGame(MiniGameNameType.GiftAfterPurchase3Chests);
        }

        void LockInput(InputMode inputMode, string inputLockRequest)
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(
                inputMode,
                typeof(MiniGameAfterPurchase3ChestsProcessResultsCommand).Name,
                inputLockRequest));
        }

        public void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }

        void OnFailed(System.Exception exception)
        {
            Debugger.Log(exception.Message, Debugger.LogLevelType.Error);
            UnlockInput();
            GuiRaycastService.EnableAllGuiRaycastGroups();
            // Re-enabled on failure too, undoing the play command's InputManager.Enabled = false
            // whatever the unload result.
            InputManager.Enabled = true;
            // The end signal is sent on both paths, so its listeners run whether or not the unload
            // succeeded.
            EndMiniGameAfterPurchase3ChestsSignal.Dispatch();
            Fail();
        }

        void OnSuccess()
        {
            UnlockInput();
            GuiRaycastService.EnableAllGuiRaycastGroups();
            InputManager.Enabled = true;
            EndMiniGameAfterPurchase3ChestsSignal.Dispatch();
            Release();
        }
    }
}
