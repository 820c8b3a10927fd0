namespace PirateKings.Framework.Mediators
{
    using PirateKings.Framework.DataTypes;
    using PirateKings.Framework.Views;
    using PirateKings.Input;

    using global::JellyTools;

    /// <summary>
    /// OutOfCash popup mediator.
    /// </summary>
    public class OutOfCashTheftPopupMediator : BasePopupMediator<OutOfCashTheftPopupData>
    {
        /// <summary>
        /// The _input lock.
        /// </summary>
        private InputLockObject _inputLock;
        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        /// <value>The view.</value>
        [Inject]
        public OutOfCashTheftPopupView View { get; set; }

        /// <summary>
        /// Bases the initialize.
        /// </summary>
        protected override void Initialize()
        {
            // Input is limited to UGui while this popup is open. The lock object is kept so that
            // Remove releases exactly this lock.
            this._inputLock = JellyServiceLocator.InputManager.LockInput(
                new InputLockRequest(
                    inputMode: InputMode.UGuiOnly,
                    lockCreator: "Out Of Cash Theft Popup Lock",
                    lockingCause: "Lock input during popup",
                    allowClearLocks: false));
            
            this.View.SetText(PopupData.NewsItem);
            this.SubscribeToViewEvents();
        }

        /// <summary>
        /// Bases the remove.
        /// </summary>
        protected override void Remove()
        {
            this.UnsubscribeFromViewEvents();
            // The unlock happens only while the service locator still has an input manager;
            // otherwise the lock is left as it is.
            if (JellyServiceLocator.InputManager != null)
            {
                JellyServiceLocator.InputManager.UnlockInput(this._inputLock);
            }
        }

        /// <summary>
        /// Subscribes to view events.
        /// </summary>
        private void SubscribeToViewEvents()
        {
            // Removing before adding keeps exactly one handler attached, even if Initialize runs
            // again.
            this.View.CloseClicked -= this.OnCloseClick;
            this.View.CloseClicked += this.OnCloseClick;
        }

        /// <summary>
        /// Unsubscribes from view events.
        /// </summary>
        private void UnsubscribeFromViewEvents()
        {
            this.View.CloseClicked -= this.OnCloseClick;
        }

        /// <summary>
        /// Closes the popup requested.
        /// </summary>
        protected override void ClosePopupRequested()
        {
            // Close requests from outside take the same path as the close button, so they are also
            // logged as a canceled popup.
            this.OnCloseClick();
        }
        
        /// <summary>
        /// Called when [close click].
        /// </summary>
        private void OnCloseClick()
        {
            this.CloseView(this.View);

            AnalyticsManager.LogPopupClosed(MessagePopup.PopupType.OutOfCashTheft, AnalyticsManager.ExtraData.PopupCanceled);
        }
    }
}
