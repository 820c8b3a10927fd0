/*
 * Runs one store entry for a timed powerup whose type comes from the view. OnRegister fetches the
 * powerup, attaches to its Activated and Stopped events and to the view's buy button, then fills
 * the view. The view gets the icon, price, currency and premium item, and a running or stopped
 * countdown. Activation and stopping toggle the countdown. The buy button dispatches
 * BuyPowerupButtonClickSignal, and OnDisabled detaches all three handlers.
 */
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.Signals.Powerups;
using PirateKings.Assets.Scripts.Framework.Views.Powerups;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.Billing;
using strange.extensions.mediation.impl;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Powerups
{
    public class PowerupStoreItemMediator : Mediator
    {
        private TimedPowerup _powerup;
	    
        [Inject]
        public PowerupIconsData PowerupIconsData { get; set; }

        [Inject]
        public PowerupStoreItemView View { get; set; }

        [Inject]
        public IPowerupManager PowerupManager { get; set; }

        [Inject]
        public BuyPowerupButtonClickSignal BuyPowerupSignal { get; set; }

        [Inject]
        public IPirateKingsShop PirateKingsShop { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // _powerup must not be null: SubscribeToEvents and SetView dereference it straight
            // away.
            _powerup = PowerupManager.GetPowerupImmediate<TimedPowerup>(View.PowerupType);
            SubscribeToEvents();
            SetView();
        }

        private void SetView()
        {
            // PowerupIconsData is indexed by the powerup's type. The same PremiumItemID then feeds
            // all three shop lookups below.
            View.SetView(_powerup, PowerupIconsData[_powerup.Type]);
            string currencyCode = PirateKingsShop.GetCurrencyCodeByExternalId(_powerup.PremiumItemID);
            string price = PirateKingsShop.GetFormattedPriceByExternalId(_powerup.PremiumItemID);
            var premiumItem = PirateKingsShop.GetPremiumItemByInternalId(_powerup.PremiumItemID);
            View.SetItemPrice(price, currencyCode, premiumItem);
            // An active powerup starts the countdown from RemainingSeconds out of
            // DurationInSeconds, for example 600 of 1800 seconds. An inactive one shows the
            // stopped state.
            if (_powerup.IsActive)
            {
                View.StartPowerup(_powerup.RemainingSeconds, _powerup.DurationInSeconds);
            }
            else
            {
                View.StopPowerup();
            }
        }

        private void SubscribeToEvents()
        {
            _powerup.Stopped += OnPowerupStopped;
            _powerup.Activated += OnPowerupActivated;
            View.BuyButtonClicked += OnBuyPowerupClicked;
        }

        /// <summary>
        /// Detaches the powerup and view handlers that OnRegister attached.
        /// </summary>
        public override void OnDisabled()
        {
            base.OnDisabled();
            UnsubscribeFromEvents();
        }

        private void UnsubscribeFromEvents()
        {
            _powerup.Stopped -= OnPowerupStopped;
            _powerup.Activated -= OnPowerupActivated;
            View.BuyButtonClicked -= OnBuyPowerupClicked;
        }

        private void OnPowerupActivated(PowerupType powerupType)
        {
            View.StartPowerup(_powerup.RemainingSeconds, _powerup.DurationInSeconds);
        }

        private void OnPowerupStopped(PowerupType powerupType)
        {
            View.StopPowerup();
        }

        private void OnBuyPowerupClicked()
        {
            // Every purchase started from this entry carries the PowerupNavButton trigger type,
            // along with the view's icon and powerup type.
            BuyPowerupButtonClickSignalData data = new BuyPowerupButtonClickSignalData
            {
                PowerupIcon = View.Icon,
                PowerupType = View.PowerupType,
                PurchaseTriggerType = InAppPurchase.PurchaseTriggerType.PowerupNavButton
            };
            BuyPowerupSignal.Dispatch(data);
        }
    }
}
