/*
 * Presents an upsell offer in place of a direct store purchase. On start it logs the popup as
 * opened, attaches the view and Android back handlers, fills the view and locks input to UGUI
 * only. The view gets both products' formatted prices, the login-response message and the upsell
 * item's amount and type. Purchasing buys the upsell item and closes the popup at once, and
 * GUIManager receives the result later. Closing by button or by back only closes the view.
 * OnRemove logs the close, releases the lock and detaches the back handler.
 */
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Services.Billing;
using PirateKings.Input;
using strange.extensions.mediation.impl;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    public class UpsalePopupMediator : BasePopupMediator<UpsalePopupData>
    {
        private InputLockObject _lockObject;

        [Inject]
        public AndroidInputManager AndroidInputManager { get; set; }

        [Inject]
        public UpsalePopupView UpsalePopupView { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        [Inject]
        public IPirateKingsShop PirateKingsShop { get; set; }

        protected override void Initialize()
        {
            base.Initialize();

            AnalyticsManager.LogPopupOpened(MessagePopup.PopupType.PromotionUpsell);

            SubscribeToEvents();
            SetupView();
            LockInput();
        }

        private void LockInput()
        {
            // The returned lock object is stored so that OnRemove can release exactly this lock;
            // the request is labelled with the game object's name.
            _lockObject = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, name, "Upsale Popup"));
        }

        private void SetupView()
        {
            string originalProductPrice = PirateKingsShop.GetFormattedPriceByExternalId(PopupData.OriginalProduct.ID);
            string upsaleProductPrice = PirateKingsShop.GetFormattedPriceByExternalId(PopupData.UpsaleProduct.ID);

            string upsaleMessage = LoginResponseContainer.LoginResponse.Variables.upsale_msg;
            UpsalePopupView.SetupView(upsaleMessage, upsaleProductPrice, PopupData.UpsaleProduct.CurrencyCode, originalProductPrice, PopupData.UpsaleItem.Amount, PopupData.UpsaleItem.Type);
        }

        private void SubscribeToEvents()
        {
            UpsalePopupView.CloseClicked += UpsalePopupViewOnCloseClicked;
            UpsalePopupView.PurchaseButtonPressed += UpsalePopupViewOnPurchaseButtonPressed;

            // Removing before adding means a repeated subscription call does not attach a second
            // copy of the back handler.
            AndroidInputManager.OnClosePopup -= AndroidInputManagerOnOnClosePopup;
            AndroidInputManager.OnClosePopup += AndroidInputManagerOnOnClosePopup;
        }

        private bool AndroidInputManagerOnOnClosePopup()
        {
            CloseView(UpsalePopupView);

            return true;
        }

        private void UpsalePopupViewOnCloseClicked()
        {
            CloseView(UpsalePopupView);
        }

        private void UpsalePopupViewOnPurchaseButtonPressed()
        {
            PremiumItem upsaleItem = PopupData.UpsaleItem;
            BuyProductRequest request = new BuyProductRequest(upsaleItem.ExternalId, upsaleItem.ID, InAppPurchase.PurchaseTriggerType.PromotionUpsell);
            // upsaleItem is held in a local, so the callback works on the item read at click time
            // even though the popup closes on the next line, before any purchase result arrives.
            PirateKingsShop.BuyProduct(request).Then(resultType => GUIManager.Instance.OnPurchaseResponse(upsaleItem, resultType));
            CloseView(UpsalePopupView);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            AnalyticsManager.LogPopupClosed(MessagePopup.PopupType.PromotionUpsell, AnalyticsManager.ExtraData.Empty);
            InputManager.UnlockInput(_lockObject);
            AndroidInputManager.OnClosePopup -= AndroidInputManagerOnOnClosePopup;
        }
    }
}
