/*
 * Claims the prizes of an ended challenge and returns the player to the wheel. Execute locks input
 * and shows the loader, then asks the challenge service to claim. Once the claim resolves, a
 * second promise chain closes the challenge popups, moves to the wheel screen if needed, plays the
 * prize effect with the prizes set in the constructor, and disposes the challenge. Both chains end
 * in DoneSuccess or DoneFail, and each of these unlocks the input lock taken in Execute.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Services.JellyTools.Auth.Implementation.Jelly.PreLogin;
using JellyTools;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Tournaments;
using PirateKings.Input;
using RSG;
using strange.extensions.command.impl;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Framework.Commands.Challenges
{
    public class ClaimChallengePrizesCommand : Command
    {
        [Inject]
        public IChallengeService ChallengeService { get; set; }

        [Inject]
        public ReturnCrmNavButtonSignal ReturnNavButtonSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        [Inject]
        public ITournamentsFxManager TournamentFxManager { get; set; }

        private InputLockObject _inputLock;

        /// <summary>
        /// Starts empty, so the prize effect gets a list when the command is built with null gift
        /// info. Otherwise the constructor replaces it with the ended tournament prizes.
        /// </summary>
        private readonly List<TournamentValuableGift> _prizes = new List<TournamentValuableGift>();

        public ClaimChallengePrizesCommand(ChallengeGiftInfo giftInfo)
        {
            if (giftInfo != null)
            {
                _prizes = giftInfo.EndedTournamentPrize;
            }
        }

        public override void Execute()
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Claim Challenge", "Claim Challenge Command"));

            PopupManager.ShowLoader();

            // A rejection anywhere in the inner chain reaches DoneFail with the dispose message,
            // whether it comes from the transition, the effect or disposal. Only a rejected claim
            // uses the claim message.
            ChallengeService.Claim()
                .Done(() => Promise.Resolved()
                    .Then(OnClaimSuccess)
                    .Then(TransitionToWheelIfNeeded)
                    .Then(() => TournamentFxManager.PlayClaimTournamentPrizeEffect(_prizes))
                    .Then(ChallengeService.DisposeChallenge)
                    .Done(DoneSuccess, e => DoneFail(e, "Failed to dispose challenge")),
                    e => DoneFail(e, "Failed to claim challenge"));
        }

        private void OnClaimSuccess()
        {
            // The loader is hidden here, before the transition and effect, so they play without
            // it. DoneFail also hides it, which covers a failed claim where this step never ran.
            PopupManager.HideLoader();
            CloseChallengePopup();
        }

        private void DoneFail(Exception e, string logMessage)
        {
            CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.ChallengeService, logMessage, e.Message);

            JellyServiceLocator.TraceLogManager.WriteEntry("Failed to claim challenge gifts. Error: " + logMessage);
            InputManager.UnlockInput(_inputLock);
            PopupManager.HideLoader();

            Fail();
        }

        private void DoneSuccess()
        {
            JellyServiceLocator.TraceLogManager.WriteEntry("Challenge gifts claimed");

            InputManager.UnlockInput(_inputLock);
            ReturnNavButtonSignal.Dispatch();
            AnalyticsManager.LogChallengeClaimed();

            Release();
        }

        private IPromise TransitionToWheelIfNeeded()
        {
            // When the player is already on the wheel, a resolved promise lets the chain go
            // straight to the prize effect with no transition.
            var needTransition = TransitionManager.Instance.CurrentState != TransitionManager.TransitionState.Wheel;

            return needTransition
                ? TransitionManager.Instance.TransitionPromised(TransitionManager.TransitionState.Wheel, TransitionManager.TransitionTrigger.None)
                : Promise.Resolved();
        }

        private void CloseChallengePopup()
        {
            PopupManager.RequestPopupClose(PopupNamesType.GenericChallengeResults);
            PopupManager.RequestPopupClose(PopupNamesType.RaffleChallenge);
        }
    }
}
