/*
 * Runs the powerup store popup. When the popup is enabled, it limits input to UGUI only, hooks the
 * view's close event and plays the store-open sound. It also fills the view with the active
 * powerups once the asynchronous list arrives. Both the view's close button and the base class's
 * ClosePopupRequested lead to OnViewCloseClicked, which logs analytics and closes the view. Remove
 * releases the input lock stored by OnEnabled, so OnEnabled must have run first.
 */
namespace PirateKings.Framework.Mediators
{
    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
    using PirateKings.Framework.DataTypes;
    using PirateKings.Framework.Views;
    using PirateKings.Input;

    using global::JellyTools;

    public class PowerupStoreMediator : BasePopupMediator<EmptyPopupData>
    {
        [Inject]
        public PowerupStoreView View { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        /// <summary>
        /// Set in OnEnabled and released in Remove.
        /// </summary>
        private InputLockObject _inputLock;

        #region implemented abstract members of BasePopupMediator

        protected override void ClosePopupRequested()
        {
            this.OnViewCloseClicked();
        }

        protected override void Remove()
        {
            this.InputManager.UnlockInput(this._inputLock);
        }

        #endregion

        #region implemented abstract members of Mediator

        public override void OnEnabled()
        {
            base.OnEnabled();
            JellyServiceLocator.TraceLogManager.WriteEntry("Power Up Store Opened", "Main");
            this._inputLock = this.InputManager.LockInput(
                new InputLockRequest(
                    inputMode: InputMode.UGuiOnly,
                    lockCreator: "Powerup Store",
                    lockingCause: "Powerup Store Show",
                    allowClearLocks: false));
            this.View.CloseClicked += this.OnViewCloseClicked;
            // SetPowerups runs only when the promise resolves, so the view may be shown before its
            // list is filled.
            JellyServiceLocator.PowerupManager.GetActivePowerupsAsList().Then(powerups => this.View.SetPowerups(powerups));

            JellySingletonHolder<AudioManager, AudioManager>.Instance
                .PlayFX(AudioManager.SoundFXType.PowerUpStoreOpen);
        }

        public override void OnDisabled()
        {
            base.OnDisabled();
            // Pairs with the += in OnEnabled, so enabling again does not attach the handler twice.
            this.View.CloseClicked -= this.OnViewCloseClicked;
        }
        
        private void OnViewCloseClicked()
        {
            AnalyticsManager.LogPowerUpStoreClose();
            this.CloseView(this.View);
        }
        #endregion
    }

}
