/*
 * Mediates the popup that announces a new wheel bet multiplier. Initialize locks input to UI-only,
 * hooks the close click and shows PopupData.Multiplier. A close click releases the lock and closes
 * the view, and OnRemove detaches the handler.
 */
namespace PirateKings.Framework.Mediators
{
    using PirateKings.Framework.DataTypes;
    using PirateKings.Framework.Views;
    using PirateKings.Input;
    using strange.extensions.mediation.impl;

    public class NewWheelBetMultiplierPopupMediator : BasePopupMediator<NewWheelBetMultiplierPopupData>
    {
        [Inject]
        public ILegacyInputManager InputManager {get; set;}
        [Inject]
        public NewWheelBetMultiplierPopupView View { get; set; }

        private InputLockObject _inputLock;

        protected override void Initialize()
        {
            base.Initialize();
            LockInput();
            // Added without a prior removal; OnRemove removes it again.
            View.CloseClicked += OnPopupCloseClicked;
            View.SetMultiplier(PopupData.Multiplier);
        }

        public override void OnRemove()
        {
            View.CloseClicked -= OnPopupCloseClicked;
            base.OnRemove();
        }

        private void OnPopupCloseClicked()
        {
            ClosePopup();
        }

        private void LockInput()
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Wheel Bet", "New Wheel Bet Popup", false));
        }

        private void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }

        private void ClosePopup()
        {
            // Unlocking before CloseView returns input as the popup closes.
            UnlockInput();
            CloseView(View);
        }
    }
}
