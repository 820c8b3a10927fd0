/*
 * Mediates the popup that offers the miners speed powerup for purchase. Initialize locks input to
 * UI-only and fills the price, description and sale label from the MinersSpeed powerup and its
 * premium item. It then hooks the close and purchase buttons. A purchase click only dispatches
 * BuyPowerupButtonClickSignal with the powerup type and trigger. Closing, from the view or from
 * ClosePopupRequested, releases the input lock and closes the view, and Remove detaches both
 * handlers.
 */
namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    using strange.extensions.mediation.impl;
    using Signals.Powerups;
    using UnityEngine;
    using JellyTools;
    using PirateKings.Framework.Mediators;
    using PirateKings.Framework.DataTypes;
    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
    using PirateKings.Assets.Scripts.Framework.Views.Popups;
    using PirateKings.Framework.Services.Billing;
    using PirateKings.Input;

    public class BuyFasterMinersPowerupPopupMediator : BasePopupMediator<EmptyPopupData>
    {
        [Inject]
        public BuyPowerupButtonClickSignal PurchaseSignal { get; set; }
        [Inject]
        public BuyFasterMinersPowerupPopupView View { get; set; }
        [Inject]
        public IPirateKingsShop PirateKingsShop { get; set; }

        /// <summary>
        /// Taken in Initialize and released in OnCloseViewClicked before the view closes.
        /// </summary>
        private InputLockObject _inputLockObj;

        protected override void Initialize()
        {
            base.Initialize();

            JellyServiceLocator.TraceLogManager.WriteEntry("Opening Miners PowerUp pop-up", "Main");

            this._inputLockObj = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "BuyFasterMinersPowerupPopupMediator", "showing popup BuyFasterMinersPowerup", false));

            this.SetPopupContent();
            this.SubscribeOnViewEvents();
        }

        private void SetPopupContent()
        {
            MinersSpeedPowerup powerup = JellyServiceLocator.PowerupManager.GetPowerupImmediate<MinersSpeedPowerup>(PowerupType.MinersSpeed);
            // With no MinersSpeed powerup the view keeps whatever content it already had, and
            // Initialize still goes on to subscribe to the buttons.
            if (powerup == null)
            {
                Debugger.Log("BuyFasterMinersPowerupPopupMediator:: Can't purchase powerup.", Debugger.LogLevelType.Log);
                return;
            }

            // Set price
            string currencyCode = this.PirateKingsShop.GetCurrencyCodeByExternalId(powerup.PremiumItemID);
            // Price and currency code are both looked up by PremiumItemID. That value is treated
            // as an external id here and as an internal id in the sale lookup below.
            string formattedPrice = this.PirateKingsShop.GetFormattedPriceByExternalId(powerup.PremiumItemID);
            this.View.SetPopupPrice(formattedPrice, currencyCode);
            
            // Set description
            string powerupDescription = string.Format(PirateKingStrings.Powerups.FasterMinersPopupDescription, powerup.Multiplier);
            // The powerup's Multiplier is formatted into the localized description string.
            this.View.SetPopupDescription(powerupDescription);

            // Set sale
            PremiumItem item = PirateKingsShop.GetPremiumItemByInternalId(powerup.PremiumItemID);
            // The sale label appears only for a positive discount, and zero or below shows the
            // plain variant. N0 gives no decimals and group separators: 25 becomes "25", and 1500
            // becomes "1,500" in a culture that groups with commas.
            bool showSaleLabel = item.ItemDiscountAmount > 0;
            if (showSaleLabel)
            {
                string discountAmountStr = (item.ItemDiscountAmount).ToString("N0");
                View.SetSale(discountAmountStr);
            }
            else
            {
                View.SetNonSale();
            }
        }

        protected override void ClosePopupRequested()
        {
            this.OnCloseViewClicked();
        }

        protected override void Remove()
        {
            base.Remove();
            this.UnsubscribeFromViewEvents();
        }

        private void SubscribeOnViewEvents()
        {
            // Detaching before attaching means repeated calls still leave a single handler on each
            // event.
            this.View.CloseClicked -= OnCloseViewClicked;
            this.View.CloseClicked += OnCloseViewClicked;

            this.View.PurchaseButtonClicked -= OnPurchasePowerupClicked;
            this.View.PurchaseButtonClicked += OnPurchasePowerupClicked;
        }

        private void UnsubscribeFromViewEvents()
        {
            this.View.PurchaseButtonClicked -= OnPurchasePowerupClicked;
            this.View.CloseClicked -= OnCloseViewClicked;
        }

        private void OnCloseViewClicked()
        {
            // The input lock is released on this close path, before CloseView runs.
            JellyServiceLocator.InputManager.UnlockInput(this._inputLockObj);
            this.CloseView(this.View);
        }

        private void OnPurchasePowerupClicked()
        {
            // Only the request is sent. The purchase itself is left to listeners of
            // PurchaseSignal, and this handler leaves the popup open.
            BuyPowerupButtonClickSignalData data = new BuyPowerupButtonClickSignalData();
            data.PowerupType = PowerupType.MinersSpeed;
            data.PurchaseTriggerType = InAppPurchase.PurchaseTriggerType.MyIslands;
            this.PurchaseSignal.Dispatch(data);
        }
    }
}
