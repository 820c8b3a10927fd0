/*
 * Fetches the current challenge, its rewards and its visual data in sequence, then opens the popup
 * that fits the challenge's type and state. Execute locks input and shows the loader. The first
 * two fetches store their results in fields, and only the visual data is passed on to OnSuccess.
 * OnSuccess frees input and hides the loader, then checks that both stored results exist.
 * OpenChallengePopup then picks the raffle, results or generic popup. When visual data is missing
 * for a finished but unclaimed challenge, it dispatches the claim signal so the prizes are claimed
 * without a popup.
 */
using System;
using JetBrains.Annotations;
using JellyTools;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Challenges;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Challenges;
using PirateKings.Input;
using RSG;
using strange.extensions.command.impl;
using UnityEngine;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Framework.Commands.Challenges
{
    public class ShowChallengePopupCommand : Command
    {
        [Inject]
        public IChallengeService ChallengeService { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        [Inject]
        public ClaimChallengePrizesSignal ClaimChallengePrizesSignal { get; set; }

        private readonly PopupTrigger _popupTrigger;

        private InputLockObject _inputLock;

        /// <summary>
        /// Null until the fetch chain sets it. OpenChallengePopup dereferences it without a check
        /// and relies on the IsDataValid guard in OnSuccess.
        /// </summary>
        [CanBeNull] private Challenge _challengeInfo;

        [CanBeNull] private ChallengeRewardsData _rewardsData;

        public ShowChallengePopupCommand(PopupTrigger popupTrigger)
        {
            _popupTrigger = popupTrigger;
        }

        public override void Execute()
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Challenge Popup Trigger", "Show Challenge Trigger"));
            PopupManager.ShowLoader();

            GetChallengeDataAndShowPopup();
        }

        private void GetChallengeDataAndShowPopup()
        {
            // Each step ignores its argument because the earlier results are already stored in
            // fields; only the visual data flows through to OnSuccess.
            GetChallengeInfo()
                .Then(challenge => GetChallengeRewardsData())
                .Then(rewardsData => GetChallengeVisualData())
                .Catch(OnFailed)
                .Done(OnSuccess);
        }

        private IPromise<Challenge> GetChallengeInfo()
        {
            return ChallengeService.GetChallengeInfo()
                .Then(challenge => _challengeInfo = challenge);
        }

        private IPromise<ChallengeRewardsData> GetChallengeRewardsData()
        {
            return ChallengeService.GetChallengeRewardsData().Then(rewardsData => _rewardsData = rewardsData);
        }

        private IPromise<ChallengeVisualData> GetChallengeVisualData()
        {
            return ChallengeService.GetChallengeVisualData(true);
        }

        private void OpenChallengePopup([CanBeNull] ChallengeVisualData visualData)
        {
            // Computed once because both the missing-visual-data branch and the non-raffle
            // branches depend on it.
            var challengeFinishedNotClaimed = _challengeInfo.State == ChallengeStateType.FinishedNotClaimed;

            if (visualData == null)
            {
                if (challengeFinishedNotClaimed)
                {
                    ClaimChallengePrizesSignal.Dispatch(_rewardsData.ChallengeUnclaimedGiftInfo);
                }
                else
                {
                    UnityEngine.Debug.LogError("Cannot open challenge popup - missing visual data");
                }

                return;
            }

            // Raffle challenges always get the raffle popup, whatever their state. Other types get
            // the results popup, with score and rewards data, when finished and unclaimed, and the
            // generic popup with prize tiers otherwise.
            if (_challengeInfo.ChallengeType == ChallengeType.Raffle)
            {
                var raffleChallengePopupData = new RaffleChallengePopupData(_popupTrigger, _challengeInfo, visualData);
                PopupManager.ShowPopup(PopupNamesType.RaffleChallenge, raffleChallengePopupData);
            }
            else if (challengeFinishedNotClaimed)
            {
                var genericChallengeEndData = new GenericChallengeEndPopupData(_popupTrigger, _challengeInfo.CurrentPlayerScore, _rewardsData, visualData);
                PopupManager.ShowPopup(PopupNamesType.GenericChallengeResults, genericChallengeEndData);
            }
            else
            {
                var genericChallengeData = new GenericChallengePopupData(_popupTrigger, _challengeInfo, _rewardsData.ChallengePrizeTiers, visualData);
                PopupManager.ShowPopup(PopupNamesType.GenericChallenge, genericChallengeData);
            }
        }

        private void OnSuccess(ChallengeVisualData visualData)
        {
            // Input and loader are released before the validity check, so neither stays stuck when
            // the popup cannot be opened.
            InputManager.UnlockInput(_inputLock);
            PopupManager.HideLoader();

            if (!IsDataValid)
            {
                UnityEngine.Debug.LogError("Cannot open challenge popup - missing basic data");
            }
            else
            {
                OpenChallengePopup(visualData);
            }
        }

        /// <summary>
        /// Only releases input and the loader; the exception itself is not logged.
        /// </summary>
        private void OnFailed(Exception exception)
        {
            InputManager.UnlockInput(_inputLock);
            PopupManager.HideLoader();
        }

        private bool IsDataValid => _challengeInfo != null && _rewardsData != null;
    }
}
