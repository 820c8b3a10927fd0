/*
 * Mediates the live challenge popup, driven by GenericChallengePopupData. OnRegister locks input
 * to UI-only, hooks the close and redirect buttons, and starts a per-second countdown on
 * CoroutineService.EachSecond from PopupData.RemainingSeconds. It then fills the visuals, score
 * and prize tiers, plays the open animation and logs the open event. The redirect button records
 * whether the store should open and starts the close animation. The close handler stops the timer
 * and animation, releases input, opens the spin premium store if flagged, logs the close and
 * closes the view.
 */
namespace PirateKings.Framework.Mediators
{
    using System;
    using Assets;
    using Assets.Scripts.Framework.Views.Challenges;
    using JellyTools;
    using DataTypes;
    using global::Web_Service.ServerObjects.DataObjects;
    using Input;
    using Managers;
    using PirateKings.Framework.Services;
    using strange.extensions.mediation.impl;

    public class GenericChallengePopupMediator : BasePopupMediator<GenericChallengePopupData>
    {
        [Inject]
        public GenericChallengePopupView View { get; set; }
        [Inject]
        public ICoroutineService CoroutineService { get; set; }
        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        /// <summary>
        /// The countdown value starts at PopupData.RemainingSeconds, drops by one on each
        /// EachSecond tick and never goes below zero. It is also sent with both analytics events.
        /// </summary>
        private long _remainingSeconds;
        private InputLockObject _inputLock;
        /// <summary>
        /// Set only by OnRedirectButtonClicked and read in OnViewCloseClicked; false means a plain
        /// close.
        /// </summary>
        private bool _showStoreOnClose;

        public override void OnRegister()
        {
            base.OnRegister();
            this._inputLock = InputManager.LockInput(
                new InputLockRequest(
                    InputMode.UGuiOnly,
                    "Generic Challenge Popup",
                    "Generic Challenge Popup Display",
                    false));

            this.SubscribeToEvents();
            // Has to run before SendChallengeScreenViewOpen, which reads _remainingSeconds. For
            // example, with 3600 seconds the open event reports 3600.
            this.SubscribeToTimer(this.PopupData.RemainingSeconds);

            this.View.UpdateAssets(this.PopupData.VisualData);
            this.View.SetScore(this.PopupData.PlayerScore);
            this.View.SetPrizes(this.PopupData.CurrentTierIndex, this.PopupData.ChallengePrizeTiers, this.PopupData.VisualData.PopupPointsHighlightedSprite, this.PopupData.VisualData.PopupPointsNotHighlightedSprite);
            this.View.PlayOpenAnimation();
            this.SendChallengeScreenViewOpen();
        }

        public override void OnRemove()
        {
            this.UnsubscribeFromEvents();
            this.View.StopCalculatingResultsAnimation();
            this.InputManager.UnlockInput(this._inputLock);

            base.OnRemove();
        }

        private void SubscribeToEvents()
        {
            this.View.CloseClicked += OnViewCloseClicked;
            this.View.RedirectButtonClicked += this.OnRedirectButtonClicked;
        }

        private void UnsubscribeFromEvents()
        {
            // Also stops the countdown, so no tick reaches the view after the popup closes.
            this.UnsubscribeFromTimer();

            this.View.CloseClicked -= OnViewCloseClicked;
            this.View.RedirectButtonClicked -= this.OnRedirectButtonClicked;
        }

        private void SubscribeToTimer(long initialRemainingSeconds)
        {
            this._remainingSeconds = initialRemainingSeconds;
            // Detaching before attaching keeps it to one decrement per second even if this is
            // called again.
            CoroutineService.EachSecond -= this.OnTimerUpdate;
            CoroutineService.EachSecond += this.OnTimerUpdate;
        }

        private void UnsubscribeFromTimer()
        {
            CoroutineService.EachSecond -= this.OnTimerUpdate;
        }

        private void OnTimerUpdate()
        {
            // Decrements, then clamps at zero. 3 becomes 2 and updates the view; 1 becomes 0 and
            // ends the challenge; a starting 0 becomes -1, is clamped to 0 and ends on the first
            // tick.
            _remainingSeconds = Math.Max(0, _remainingSeconds -= 1);

            if (_remainingSeconds <= 0)
            {
                // Unsubscribing stops further ticks, so SetChallengeEnd runs only once.
                UnsubscribeFromTimer();
                View.SetChallengeEnd();
            }
            else
            {
                View.UpdateRemainingTime(_remainingSeconds);
            }
        }

        private void OnViewCloseClicked()
        {
            this.UnsubscribeFromEvents();
            this.InputManager.UnlockInput(this._inputLock);
            this.View.StopCalculatingResultsAnimation();
            // The store opens only if the redirect button set the flag, which happens when
            // RedirectActionType is Store; a plain close skips it.
            if (this._showStoreOnClose)
            {
                JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowSpinPremiumStore(PremiumStoreAnalytics.OpenStoreButton.Challenge.ToString());
            }

            this.SendChallengeScreenViewClose();
            this.CloseView(this.View);
        }

        private void OnRedirectButtonClicked()
        {
            // Any type other than Store leaves the flag false, so the later close opens nothing.
            this._showStoreOnClose = this.PopupData.RedirectActionType == ChallengeRedirectActionType.Store;
            this.View.PlayCloseAnimation();
        }

        private void SendChallengeScreenViewOpen()
        {
            AnalyticsManager.LogPopupOpened(
                MessagePopup.PopupType.GeneralChallenge, 
                PopupData.Trigger,
                -1,
                string.Empty,
                string.Empty,
                -1L,
                string.Empty,
                1,
                (int)_remainingSeconds);
        }

        private void SendChallengeScreenViewClose()
        {
            // Reports the seconds left at close time; for example, 3600 at open gives 3540 a
            // minute later.
            AnalyticsManager.LogPopupClosed(
                MessagePopup.PopupType.GeneralChallenge,
                AnalyticsManager.ExtraData.Empty, 
                PopupData.Trigger,
                -1,
                string.Empty,
                string.Empty,
                -1L,
                string.Empty,
                (int)_remainingSeconds);
        }
    }
}
