/*
 * Shows a raffle challenge's score and visuals, and offers either a store or redirect button while
 * the challenge runs or a claim button once it has ended. The mode depends on whether
 * PopupData.RemainingSeconds is above zero. While running, a countdown ticks on
 * CoroutineService.EachSecond and switches the view to its ended state at zero. A close request or
 * redirect only plays the close animation. The view's CloseClicked then unhooks events, unlocks
 * input, logs the close, optionally opens the premium store and closes the view.
 */
using System;
using PirateKings.Assets.Scripts.Framework.Views.Challenges;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Challenges;
using PirateKings.Input;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Mediators
{
    public class RaffleChallengePopupMediator : BasePopupMediator<RaffleChallengePopupData>
    {
        private const string RUNNING_CHALLENGE_SCORE_TITLE = "Your balance:";
        private const string ENDED_CHALLENGE_SCORE_TITLE = "You collected:";

        /// <summary>
        /// Countdown seeded from PopupData only when the challenge is still running; for an ended
        /// challenge it stays 0, which is also what analytics receives.
        /// </summary>
        private long _remainingSeconds;

        private InputLockObject _inputLock;
        /// <summary>
        /// Set by the redirect button; read when the view finally closes.
        /// </summary>
        private bool _displayStoreOnPopupClose;

        [Inject]
        public RaffleChallengePopupView View { get; set; }
        [Inject]
        public ICoroutineService CoroutineService { get; set; }
        [Inject]
        public ILegacyInputManager InputManager { get; set; }
        [Inject]
        public ClaimChallengePrizesSignal ClaimChallengePrizesSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Raffle Challenge Popup", "Raffle Challenge Popup Display", false));

            SubscribeToEvents();

            View.SetScore(PopupData.PlayerScore);
            View.UpdateAssets(PopupData.VisualData);

            // A running challenge shows "Your balance:", and an ended one shows "You collected:".
            View.SetScoreTitle(PopupData.RemainingSeconds > 0 ?
                                   RUNNING_CHALLENGE_SCORE_TITLE :
                                   ENDED_CHALLENGE_SCORE_TITLE);

            // A running challenge starts the countdown and offers the store button; an ended one
            // offers the claim button at once.
            if (PopupData.RemainingSeconds > 0)
            {
                SubscribeToTimer(PopupData.RemainingSeconds);
                View.ActivateStoreButton();
            }
            else
            {
                View.ActivateClaimButton();
                View.SetChallengeEnd();
            }

            View.PlayOpenAnimation();
            SendChallengeScreenViewOpen();
        }

        public override void OnRemove()
        {
            // Removing handlers that are no longer attached does nothing for C# events, so this is
            // harmless after OnViewCloseClicked has already unsubscribed.
            UnsubscribeFromEvents();
            View.StopCalculatingResultsAnimation();
            InputManager.UnlockInput(_inputLock);

            base.OnRemove();
        }

        protected override void ClosePopupRequested()
        {
            // Only plays the animation; the cleanup and CloseView run in OnViewCloseClicked.
            View.PlayCloseAnimation();
        }

        private void SubscribeToEvents()
        {
            View.CloseClicked += OnViewCloseClicked;
            View.RedirectButtonClicked += OnRedirectButtonClicked;
            View.ClaimButtonClicked += OnClaimButtonClicked;
        }

        private void UnsubscribeFromEvents()
        {
            UnsubscribeFromTimer();

            View.CloseClicked -= OnViewCloseClicked;
            View.RedirectButtonClicked -= OnRedirectButtonClicked;
            View.ClaimButtonClicked -= OnClaimButtonClicked;
        }

        private void SubscribeToTimer(long initialRemainingSeconds)
        {
            _remainingSeconds = initialRemainingSeconds;
            // Remove-then-add keeps one tick handler even if the timer is started again.
            CoroutineService.EachSecond -= OnTimerUpdate;
            CoroutineService.EachSecond += OnTimerUpdate;
        }

        private void UnsubscribeFromTimer()
        {
            CoroutineService.EachSecond -= OnTimerUpdate;
        }

        private void OnTimerUpdate()
        {
            // Decrements first and clamps at 0, e.g. 1 becomes 0 and ends the challenge; the value
            // never goes negative.
            _remainingSeconds = Math.Max(0, --_remainingSeconds);

            if (_remainingSeconds <= 0)
            {
                // Unsubscribing first means the ended state is applied only once.
                UnsubscribeFromTimer();
                View.SetChallengeEnd();
                View.ActivateClaimButton();
            }
            else
            {
                View.UpdateRemainingTime(_remainingSeconds);
            }
        }

        private void OnViewCloseClicked()
        {
            // Cleanup runs before CloseView so no timer tick or view event reaches this mediator
            // after it closes.
            UnsubscribeFromEvents();
            InputManager.UnlockInput(_inputLock);
            View.StopCalculatingResultsAnimation();
            SendChallengeScreenViewClose();

            if (_displayStoreOnPopupClose)
            {
                // Opens the premium store only when the redirect button was pressed and its action
                // type is Store.
                JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowSpinPremiumStore(PremiumStoreAnalytics.OpenStoreButton.Raffle.ToString());
            }
            
            CloseView(View);
        }

        private void OnRedirectButtonClicked()
        {
            // Any other redirect type just closes the popup.
            _displayStoreOnPopupClose = PopupData.RedirectActionType == ChallengeRedirectActionType.Store;

            View.PlayCloseAnimation();
        }

        private void OnClaimButtonClicked()
        {
            // If the countdown has not reached zero, the claim button only closes the popup.
            if (_remainingSeconds > 0)
            {
                View.PlayCloseAnimation();
                return;
            }

            // The popup stays open; claiming is left to the signal's handlers.
            ClaimChallengePrizesSignal.Dispatch(new ChallengeGiftInfo());
        }

        private void SendChallengeScreenViewOpen()
        {
            // Logs the countdown value at opening, cast to int.
            AnalyticsManager.LogPopupOpened(MessagePopup.PopupType.RaffleChallenge, PopupData.Trigger, -1, string.Empty, string.Empty, -1, string.Empty, 1, (int)_remainingSeconds);
        }

        private void SendChallengeScreenViewClose()
        {
            AnalyticsManager.LogPopupClosed(MessagePopup.PopupType.RaffleChallenge, AnalyticsManager.ExtraData.Empty, PopupData.Trigger, -1, string.Empty, string.Empty, -1, string.Empty, (int)_remainingSeconds);
        }
    }
}
