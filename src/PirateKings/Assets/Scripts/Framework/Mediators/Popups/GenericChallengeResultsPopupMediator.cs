/*
 * Mediates the end-of-challenge results popup, driven by GenericChallengeEndPopupData. OnRegister
 * locks input to UI-only, hooks the close and claim buttons, and shows the visuals and score. It
 * picks the prizes or no-prizes layout from HasUnclaimedGifts, plays the open animation and logs
 * the open event. Claim dispatches the gift info on ClaimChallengePrizesSignal. Close detaches the
 * handlers, releases the lock, stops the results animation and closes the view. OnRemove detaches,
 * stops the animation and logs the close event.
 */
namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    using JellyTools;
    using PirateKings.Framework.Signals.Challenges;
    using Managers;
    using PirateKings.Framework.Mediators;
    using PirateKings.Framework.DataTypes;
    using PirateKings.Assets.Scripts.Framework.Views.Challenges;
    using PirateKings.Input;
    using strange.extensions.mediation.impl;

    public class GenericChallengeResultsPopupMediator : BasePopupMediator<GenericChallengeEndPopupData>
    {
        [Inject]
        public GenericChallengeResultsPopupView View { get; set; }
        [Inject]
        public ILegacyInputManager InputManager { get; set; }
        [Inject]
        public ClaimChallengePrizesSignal ClaimChallengePrizesSignal { get; set; }

        private InputLockObject _inputLock;

        public override void OnRegister()
        {
            base.OnRegister();
            this._inputLock = InputManager.LockInput(
                new InputLockRequest(
                    InputMode.UGuiOnly,
                    "Generic Challenge Results Popup",
                    "Generic Challenge Results Popup Display",
                    false));

            this.SubscribeToEvents();
            // The view is filled only after the handlers are attached, so clicks made while it is
            // being set up are already received.
            this.View.UpdateAssets(PopupData.VisualData);
            this.View.SetScore(PopupData.PlayerScore);

            // HasUnclaimedGifts decides the layout. GiftInfo is passed to the view only when it is
            // true.
            if (!this.PopupData.HasUnclaimedGifts)
            {
                this.View.SetNoPrizesView();
            }
            else
            {
                this.View.SetPrizesView(PopupData.GiftInfo);
            }

            this.View.PlayOpenAnimation();
            this.SendChallengeScreenViewOpen();
        }

        public override void OnRemove()
        {
            this.UnsubscribeFromEvents();
            this.View.StopCalculatingResultsAnimation();
            this.SendChallengeScreenViewClose();

            base.OnRemove();
        }

        /// <summary>
        /// Only starts the close animation; the view is not closed here.
        /// </summary>
        protected override void ClosePopupRequested()
        {
            this.View.PlayCloseAnimation();
        }

        private void SubscribeToEvents()
        {
            // Handlers are added without a prior removal. This method runs once, from OnRegister.
            this.View.CloseClicked += OnViewCloseClicked;
            this.View.RedirectButtonClicked += this.OnClaimButtonClicked;
        }

        private void UnsubscribeFromEvents()
        {
            this.View.CloseClicked -= OnViewCloseClicked;
            this.View.RedirectButtonClicked -= this.OnClaimButtonClicked;
        }

        private void OnViewCloseClicked()
        {
            // Detaching first means a second close click does not run this again while the view is
            // closing.
            this.UnsubscribeFromEvents();
            this.InputManager.UnlockInput(this._inputLock);
            this.View.StopCalculatingResultsAnimation();
            this.CloseView(this.View);
        }

        private void OnClaimButtonClicked()
        {
            // The popup stays open here. The prize gift info is handed to the signal's listeners.
            this.ClaimChallengePrizesSignal.Dispatch(this.PopupData.GiftInfo);
        }

        private void SendChallengeScreenViewOpen()
        {
            // GiftInfo is read only when HasUnclaimedGifts is true; otherwise the analytics field
            // is an empty string.
            string giftTournamentEndJson = this.PopupData.HasUnclaimedGifts ? this.PopupData.GiftInfo.GetEndedTournamentPrizeJson() : string.Empty;

            AnalyticsManager.LogPopupOpened(
                MessagePopup.PopupType.ChallengePrize,
                PopupData.Trigger,
                -1,
                string.Empty,
                giftTournamentEndJson,
                -1L,
                string.Empty,
                1,
                -1);
        }

        private void SendChallengeScreenViewClose()
        {
            // Rebuilt from PopupData when the popup is removed, so the close event carries the
            // same prize JSON as the open event while that data is unchanged.
            string giftTournamentEndJson = this.PopupData.HasUnclaimedGifts ? this.PopupData.GiftInfo.GetEndedTournamentPrizeJson() : string.Empty;
            AnalyticsManager.LogPopupClosed(
                MessagePopup.PopupType.ChallengePrize,
                AnalyticsManager.ExtraData.Empty,
                PopupData.Trigger,
                -1,
                string.Empty,
                giftTournamentEndJson,
                -1L,
                string.Empty,
                -1);
        }
    }
}
