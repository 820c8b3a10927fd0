/*
 * Plays the teaser for the pick-until-fail minigame under a full input lock. It logs the teaser
 * character's analytics entry, turns on the teaser camera, plays the teaser animation and turns
 * the camera off again. Both outcomes release the lock and dispatch the end-tease signal, then
 * call Release or Fail.
 */
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.MiniGames;
using PirateKings.Input;
using RSG;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PirateKings.Assets.Scripts.Framework.Commands.MiniGames
{
    public class TeaseMiniGamePickUntilFailCommand : Command
    {
        [Inject] public IMiniGameFxManager MiniGameFxManager { get; set; }
        [Inject] public ILegacyInputManager InputManager { get; set; }
        [Inject] public EndTeaseMiniGamePickUntilFailSignal EndTeaseMiniGamePickUntilFailSignal { get; set; }
        
        InputLockObject _inputLock;

        public override void Execute()
        {
            // Retained so the command lives until the animation chain reaches OnSuccess or
            // OnFailed.
            Retain();
            LockInput(InputMode.None, "Tease MiniGame");

            AnalyticsManager.LogCharacterEnter(AnalyticsMinGameType.MGPUF, AnalyticsMinGameCharacterType.Teaser);
            EnableTeaserCamera()
                .Then(PlayTeaserAnimation) 
                .Then(DisableTeaserCamera)
                .Catch(OnFailed)
                .Done(OnSuccess);
        }

        private void OnFailed(System.Exception exception)
        {
            // A failure in the animation skips the chain's DisableTeaserCamera step, so it is
            // called here; its returned promise is unused.
            DisableTeaserCamera();
            Debugger.Log(exception.Message, Debugger.LogLevelType.Error);
            UnlockInput();
            // Dispatched on failure too, so listeners of the end-tease signal run either way.
            EndTeaseMiniGamePickUntilFailSignal.Dispatch();
            Fail();
        }

        private void OnSuccess()
        {
            UnlockInput();
            EndTeaseMiniGamePickUntilFailSignal.Dispatch();
            Release();
        }

        IPromise PlayTeaserAnimation()
        {
            // The chain waits on the promise returned by the FX manager before the camera goes
            // off.
            return MiniGameFxManager.PlayTeaserAnimation();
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
                typeof(TeaseMiniGamePickUntilFailCommand).Name,
                inputLockRequest));
        }

        public void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }
    }
}
