/*
 * Mediates a confirmation popup for disconnecting from Facebook. Initialize logs the open event,
 * hooks the close and disconnect buttons and locks input to UI-only. Both buttons go through
 * ClosePopup, which logs the close, closes the view, detaches the handlers and releases the lock.
 * Disconnect also asks GUIManager to log out of Facebook, after the popup has been closed.
 */
namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    using System.Collections.Generic;
    using Metrics;
    using PirateKings.Framework.Mediators;
    using PirateKings.Framework.DataTypes;
    using PirateKings.Assets.Scripts.Framework.Views.Popups;
    using PirateKings.Input;
    using strange.extensions.mediation.impl;

    /// <summary>
    ///   Mediator for Facebook Disconnect popup.
    /// </summary>
    public class FacebookDisconnectPopupMediator : BasePopupMediator<EmptyPopupData>
    {
        /// <summary>
        ///   The Input Manager.
        /// </summary>
        [Inject]
        public ILegacyInputManager InputManager { get; private set; }

        /// <summary>
        ///   The view.
        /// </summary>
        [Inject]
        public FacebookDisconnectPopupView View { get; private set; }

        /// <summary>
        ///   An <see cref="InputLockObject"/> returned when locking the input.
        /// </summary>
        private InputLockObject _inputLockObject;

        /// <inheritdoc />
        protected override void Initialize()
        {
            base.Initialize();
            AnalyticsManager.LogPopupOpened(
                MessagePopup.PopupType.FacebookDisconnect,
                PopupTrigger.None,
                -1,
                string.Empty,
                string.Empty,
                -1L,
                string.Empty,
                1,
                -1);
            this.SubscribeToViewEvents();
            this.LockInput();
        }

        /// <inheritdoc />
        protected override void Remove()
        {
            base.Remove();
            // ClosePopup already detaches these handlers, and removing a handler that is not
            // attached does nothing in C#, so running it again here has no effect.
            this.UnsubscribeFromViewEvents();
        }

        private void SubscribeToViewEvents()
        {
            // Detaching before attaching keeps one handler per event even if this runs more than
            // once.
            this.View.CloseClicked -= this.OnCloseClicked;
            this.View.CloseClicked += this.OnCloseClicked;

            this.View.DisconnectClicked -= this.OnDisconnectClicked;
            this.View.DisconnectClicked += this.OnDisconnectClicked;
        }

        private void UnsubscribeFromViewEvents()
        {
            this.View.CloseClicked -= this.OnCloseClicked;
            this.View.DisconnectClicked -= this.OnDisconnectClicked;
        }

        private void LockInput()
        {
            this._inputLockObject = this.InputManager.LockInput(
                new InputLockRequest(
                    InputMode.UGuiOnly,
                    "FacebookDisconnect",
                    "Show Facebook Disconnect Popup",
                    false));
        }

        private void UnlockInput()
        {
            InputManager.UnlockInput(this._inputLockObject);
        }

        private void OnCloseClicked()
        {
            ClosePopup();
        }

        private void OnDisconnectClicked()
        {
            // Closing first means the close event is logged, the handlers are gone and input is
            // unlocked before the logout call starts.
            this.ClosePopup();
            JellySingletonHolder<GUIManager, GUIManager>.Instance.LogOutFacebook();
        }

        private void ClosePopup()
        {
            // Both buttons pass DisconnectFromFb as the extra data, so the close event is the same
            // whichever button was pressed.
            AnalyticsManager.LogPopupClosed(
                MessagePopup.PopupType.FacebookDisconnect,
                AnalyticsManager.ExtraData.DisconnectFromFb,
                PopupTrigger.None,
                -1,
                string.Empty,
                string.Empty,
                -1L,
                string.Empty,
                -1);
            this.CloseView(this.View);
            // Detaching here means further clicks while the view closes do nothing.
            this.UnsubscribeFromViewEvents();
            this.UnlockInput();
        }
    }
}
