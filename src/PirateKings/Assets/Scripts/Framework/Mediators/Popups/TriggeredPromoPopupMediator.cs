/*
 * Drives the triggered promotion popup from the premium item in its popup data. Initialize looks
 * up the item's formatted price and currency code in the shop, fills the view, wires the close and
 * purchase events, and locks input to UGUI only. Remove undoes the wiring and releases that lock,
 * so the two must run as a pair. A purchase sends a buy request tagged as a popup trigger, hands
 * the eventual result to the GUI manager, and closes the popup at once without waiting for the
 * purchase to finish.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Services.Billing;
using PirateKings.InAppPurchase;
using PirateKings.Input;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    /// <summary>
    /// The triggered promotion popup: shows the offered package with its store price; buy buys it through the shop.
    /// </summary>
    public class TriggeredPromoPopupMediator : BasePopupMediator<TriggeredPromoPopupData>
    {
        private InputLockObject _lockObject;

        [Inject]
        public TriggeredPromoPopupView View { get; set; }

        [Inject]
        public IPirateKingsShop PirateKingsShop { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        protected override void Initialize()
        {
            base.Initialize();

            PremiumItem item = PopupData.PremiumItem;
            string price = PirateKingsShop.GetFormattedPriceByExternalId(item.ExternalId);
            string currencyCode = PirateKingsShop.GetCurrencyCodeByExternalId(item.ExternalId);
            View.SetupView(PopupData.MessageText, price, currencyCode, item.Amount, item.Type);

            View.CloseClicked += OnCloseClicked;
            View.PurchaseButtonPressed += OnPurchaseButtonPressed;
            // The lock object is kept so that Remove releases exactly this lock. While the lock is
            // held, only UGUI input reaches the game.
            _lockObject = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, name, "Triggered Promo Popup"));
        }

        protected override void Remove()
        {
            View.CloseClicked -= OnCloseClicked;
            View.PurchaseButtonPressed -= OnPurchaseButtonPressed;
            InputManager.UnlockInput(_lockObject);
        }

        protected override void ClosePopupRequested()
        {
            CloseView(View);
        }

        private void OnCloseClicked()
        {
            CloseView(View);
        }

        private void OnPurchaseButtonPressed()
        {
            PremiumItem item = PopupData.PremiumItem;
            var request = new BuyProductRequest(item.ExternalId, item.ID, PurchaseTriggerType.Popup);
            // The Then callback runs when the promise resolves, which can be after the popup has
            // closed, so it works from the captured item and not from the view.
            PirateKingsShop.BuyProduct(request).Then(resultType => GUIManager.Instance.OnPurchaseResponse(item, resultType));
            CloseView(View);
        }
    }
}
