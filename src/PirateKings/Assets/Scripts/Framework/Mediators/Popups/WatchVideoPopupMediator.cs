/*
 * Offers a rewarded video when the player is out of spins. Initialize locks input to UGUI,
 * attaches two view button handlers and three incentive-manager events, and logs the popup as
 * opened with the OutOfSpins trigger. The watch button disables itself and dispatches
 * PlayIncentiveVideoSignal configured for the out-of-spins placement. A fully watched video closes
 * the popup. A closed or failed video re-enables the button. The close button and external close
 * requests share one path that reports and logs the close. Remove detaches every handler and
 * releases the input lock.
 */
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Signals.IncentiveReward;
using PirateKings.Input;
using PirateKings.Managers.IncentiveManager;
using strange.extensions.mediation.impl;
using PirateKings.Assets.Scripts.Framework.Views.Popups;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    public class WatchVideoPopupMediator : BasePopupMediator<EmptyPopupData>
    {
        private InputLockObject _inputLock;

        #region Properties

        [Inject]
        public PlayIncentiveVideoSignal PlayVideoSignal { get; set; }

        [Inject]
        public IIncentiveManager IncentiveManager { get; set; }

        [Inject]
        public WatchVideoPopupView View { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        [Inject]
        public OutOfSpinsTriggerFunnelSignal OutOfSpinsTriggerFunnelSignal { get; set; }

        #endregion

        #region Methods

        protected override void Initialize()
        {
            // Input is locked before the handlers are attached; Remove releases this same lock
            // through UnlockInput.
            LockInput();
            SubscribeToOnWatchVideoButtonClicked();
            SubscribeToOnCloseButtonCliked();
            SubscribeToVideoWatchedCompletely();
            SubscribeToRewardedVideoClosed();
            SubscribeToRewardedVideoShowFailEvent();
            AnalyticsManager.LogPopupOpened(MessagePopup.PopupType.RewardedVideo, PopupTrigger.OutOfSpins);
        }

        /// <summary>
        /// External close requests reuse the close-button path, so both report the click to the
        /// gameplay event bus and log the close with PopupClosed extra data.
        /// </summary>
        protected override void ClosePopupRequested()
        {
            CloseButtonClick();
        }

        #region ButtonCallback

        private void CloseButtonClick()
        {
            JellyServiceLocator.GameplayEventBus.ReportPopupClosedClicked();
            AnalyticsManager.LogPopupClosed(MessagePopup.PopupType.RewardedVideo,
                                            AnalyticsManager.ExtraData.PopupClosed, PopupTrigger.OutOfSpins);
            CloseView(View);
        }

        private void OnWatchVideoButtonClicked()
        {
            // The button stays disabled until the incentive manager raises RewardedVideoClosed or
            // RewardedVideoShowFailEvent, so further taps cannot dispatch the signal again while a
            // video is pending.
            View.SetWatchButtonActiveState(false);
            // The signal's properties are assigned before Dispatch so they are in place when it
            // fires; the funnel index is copied from OutOfSpinsTriggerFunnelSignal at click time.
            PlayVideoSignal.Trigger = PirateKings.Managers.Analytics.IncentiveTrigger.OutOfSpins;
            PlayVideoSignal.Placement = RewardedVideoPlacementType.OutOfSpinsRV;
            PlayVideoSignal.OutOfSpinFunnelIndex = OutOfSpinsTriggerFunnelSignal.FunnelIndex;
            PlayVideoSignal.Dispatch();
        }

        #endregion

        #region RewardedVideo callbacks

        /// <summary>
        /// Both arguments are ignored. Any completed video logs the close with WatchVideo extra
        /// data and closes the view, without the click report that CloseButtonClick sends.
        /// </summary>
        private void OnVideoWatchedCompletely(int watchedVideosCount, IronSourcePlacement placement)
        {
            AnalyticsManager.LogPopupClosed(MessagePopup.PopupType.RewardedVideo, AnalyticsManager.ExtraData.WatchVideo,
                                            PopupTrigger.OutOfSpins);
            CloseView(View);
        }

        /// <summary>
        /// The argument is ignored; closing a video always re-enables the watch button, whether or
        /// not it completed.
        /// </summary>
        private void OnVideoClosed(bool gotVideoCompletedCallback)
        {
            View.SetWatchButtonActiveState(true);
        }

        private void OnRewardedVideoShowFailEvent(IronSourceError obj)
        {
            View.SetWatchButtonActiveState(true);
        }

        #endregion

        private void LockInput()
        {
            // The lock uses fixed name and reason strings, and the object is kept for UnlockInput.
            _inputLock =
                InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Watch video Popup Lock",
                                                            "Lock input during Watch video Popup"));
        }

        private void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }

        #endregion

        #region Event Subscription

        /// <summary>
        /// Detaches the same five handlers that Initialize attached, then releases the input lock
        /// taken in LockInput.
        /// </summary>
        protected override void Remove()
        {
            UnsubscribeToWatchVideoButtonClicked();
            UnsubscribeToOnCloseButtonCliked();
            UnsubscribeToVideoWatchedCompletely();
            UnsubscribeToRewardedVideoClosed();
            UnsubscribeToRewardedVideoShowFailEvent();
            UnlockInput();
        }

        #region OnVideoCloseEvent

        /// <summary>
        /// Video successfully viewed till the end
        /// </summary>
        private void SubscribeToVideoWatchedCompletely()
        {
            // Removing before adding keeps a repeated call from attaching a second copy of the
            // handler. The other subscribe methods here follow the same pattern.
            IncentiveManager.VideoWatchedCompletely -= OnVideoWatchedCompletely;
            IncentiveManager.VideoWatchedCompletely += OnVideoWatchedCompletely;
        }

        private void SubscribeToRewardedVideoClosed()
        {
            IncentiveManager.RewardedVideoClosed -= OnVideoClosed;
            IncentiveManager.RewardedVideoClosed += OnVideoClosed;
        }

        #endregion

        #region OnClick

        private void SubscribeToOnWatchVideoButtonClicked()
        {
            View.WatchVideoButtonClicked -= OnWatchVideoButtonClicked;
            View.WatchVideoButtonClicked += OnWatchVideoButtonClicked;
        }

        private void SubscribeToOnCloseButtonCliked()
        {
            View.CloseButtonClicked -= CloseButtonClick;
            View.CloseButtonClicked += CloseButtonClick;
        }

        #endregion

        private void SubscribeToRewardedVideoShowFailEvent()
        {
            IncentiveManager.RewardedVideoShowFailEvent -= OnRewardedVideoShowFailEvent;
            IncentiveManager.RewardedVideoShowFailEvent += OnRewardedVideoShowFailEvent;
        }

        private void UnsubscribeToWatchVideoButtonClicked()
        {
            View.WatchVideoButtonClicked -= OnWatchVideoButtonClicked;
        }

        private void UnsubscribeToOnCloseButtonCliked()
        {
            View.CloseButtonClicked -= CloseButtonClick;
        }

        private void UnsubscribeToVideoWatchedCompletely()
        {
            IncentiveManager.VideoWatchedCompletely -= OnVideoWatchedCompletely;
        }

        private void UnsubscribeToRewardedVideoClosed()
        {
            IncentiveManager.RewardedVideoClosed -= OnVideoClosed;
        }

        private void UnsubscribeToRewardedVideoShowFailEvent()
        {
            IncentiveManager.RewardedVideoShowFailEvent -= OnRewardedVideoShowFailEvent;
        }

        #endregion Event Subscription
    }
}
