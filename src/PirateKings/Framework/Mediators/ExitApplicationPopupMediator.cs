/*
 * Mediates the popup that asks whether to quit the app. Initialize locks input to UI-only, adds
 * the exit, play and close buttons to the input manager's modal list and hooks their clicks, and
 * Remove reverses all of this. Close and play both just close the popup. Exit dispatches
 * CloseApplicationSignal and leaves the popup open.
 */
namespace PirateKings.Framework.Mediators
{
    using strange.extensions.mediation.impl;
    using JellyTools;
    using DataTypes;
    using Input;
    using Signals.System;
    using Views;
    
    public class ExitApplicationPopupMediator : BasePopupMediator<EmptyPopupData>
    {
        [Inject]
        public ExitApplicationPopupView View { get; set; }
        [Inject]
        public CloseApplicationSignal CloseApplicationSignal { get; set; }

        private InputLockObject _inputLock;

        protected override void Initialize()
        {
            this._inputLock = JellyServiceLocator.InputManager.LockInput(
                new InputLockRequest(
                InputMode.UGuiOnly,
                "Exit Popup Lock",
                "Lock input during popup",
                false));

            // The three buttons are added as modals after the lock is taken, and Remove removes
            // the same three before unlocking.
            JellyServiceLocator.InputManager.AddToModal(this.View.ExitButton, false);
            JellyServiceLocator.InputManager.AddToModal(this.View.PlayButon, false);
            JellyServiceLocator.InputManager.AddToModal(this.View.CloseButton, false);

            this.SubscribeToViewEvents();
        }

        protected override void Remove()
        {
            this.UnsubscribeFromViewEvents();

            // When the locator has no input manager, the modal removals and the unlock are skipped
            // instead of throwing.
            if (JellyServiceLocator.InputManager != null)
            {
                JellyServiceLocator.InputManager.RemoveFromModals(this.View.ExitButton, false);
                JellyServiceLocator.InputManager.RemoveFromModals(this.View.PlayButon, false);
                JellyServiceLocator.InputManager.RemoveFromModals(this.View.CloseButton, false);
                JellyServiceLocator.InputManager.UnlockInput(this._inputLock);
            }
        }

        private void SubscribeToViewEvents()
        {
            // Detaching before attaching keeps one handler per event even if this runs twice.
            this.View.CloseClicked -= this.OnCloseClick;
            this.View.CloseClicked += this.OnCloseClick;

            this.View.PlayClick -= this.OnPlayClick;
            this.View.PlayClick += this.OnPlayClick;

            this.View.ExitClick -= this.OnExitClick;
            this.View.ExitClick += this.OnExitClick;
        }
        
        private void UnsubscribeFromViewEvents()
        {
            this.View.CloseClicked -= this.OnCloseClick;
            this.View.PlayClick -= this.OnPlayClick;
            this.View.ExitClick -= this.OnExitClick;
        }

        protected override void ClosePopupRequested()
        {
            this.OnCloseClick();
        }

        private void OnCloseClick()
        {
            this.CloseExitApplicationPopup();
        }

        /// <summary>
        /// Play is handled like close: the popup closes and the app keeps running.
        /// </summary>
        private void OnPlayClick()
        {
            this.CloseExitApplicationPopup();
        }

        private void OnExitClick()
        {
            // The popup is not closed here; what happens next is up to the signal's listeners.
            this.CloseApplicationSignal.Dispatch();
        }

        private bool OnAndroidBackButton()
        {
            this.OnCloseClick();
            return true;
        }

        private void CloseExitApplicationPopup()
        {
            this.CloseView(this.View);
        }
    }
}
