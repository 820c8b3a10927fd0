/*
 * Shows a promotional popup described by PromoPopupData and reports what the player does with it.
 * Initialize locks input to UGUI and disables the view's elements. It then configures the content
 * image and one of three button modes from the popup type, positions the elements and shows the
 * view. Finally it tells PromoService the popup was shown and logs the opening with the current
 * time. The elements are re-enabled only when the view raises PopupShow. The action button sends a
 * click signal built from PopupData and the shown time, and closes the popup unless it is the
 * Facebook friends permission type. Each close logs whether it was a commit or a dismissal, along
 * with how long the popup stayed open.
 */
using Assets.Scripts.Web_Service.ServerObjects;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.Billing;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Views;
using PirateKings.GamplayServices.Input;
using PirateKings.Input;
using UnityEngine;

namespace PirateKings.Framework.Mediators
{
    public class PromoPopupMediator : BasePopupMediator<PromoPopupData>
    {
        /// <summary>
        /// Discount badge text, e.g. a discount of 30 becomes "30%".
        /// </summary>
        private const string PERCENTAGE_FORMAT = "{0}%";

        private InputLockObject _inputLock;
        /// <summary>
        /// Time.time when the opening was logged; used for the open duration in the close log and
        /// sent as ShownAtTime in the click data.
        /// </summary>
        private float _popupShownAtTime;

        #region Dependency Injection

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        [Inject]
        public IPromoService PromoService { get; set; }

        [Inject]
        public PromoPopupView View { get; set; }

        [Inject]
        public PromoPopupButtonClickSignal ClickedSignal { get; set; }

        [Inject]
        public ShowPromoPopupSignal ShowPromoPopupSignal { get; set; }

        [Inject]
        public IPirateKingsShop PirateKingsShop { get; set; }

        #endregion

        #region Overrides of BasePopupMediator<PromoPopupData>

        /// <summary>
        /// Elements are disabled before Show so they cannot be pressed during the show; events are
        /// hooked before Show so a PopupShow raised by it reaches OnPromoPopupShown.
        /// </summary>
        protected override void Initialize()
        {
            LockInput();
            View.DisableViewElements();
            SubscribeOnViewEvents();
            InitializePromoPopupView();
            PositionPopupElements();
            DisplayPromoPopup();
            PromoService.ReportPopupSuccessfullyDisplayed(PopupData.TriggeredByNavButton);
            // Also records _popupShownAtTime, which later clicks and closes use.
            LogPromoPopupOpened();
        }

        protected override void Remove()
        {
            UnlockInput();
            UnsubscribeFromViewEvents();
        }

        #endregion

        private void SubscribeOnViewEvents()
        {
            // Remove-then-add keeps one subscription per handler.
            View.PopupShow -= OnPromoPopupShown;
            View.PopupShow += OnPromoPopupShown;

            View.CloseClicked -= CloseButtonClicked;
            View.CloseClicked += CloseButtonClicked;

            View.ButtonClick -= ButtonClicked;
            View.ButtonClick += ButtonClicked;
        }

        private void UnsubscribeFromViewEvents()
        {
            View.PopupShow -= OnPromoPopupShown;
            View.CloseClicked -= CloseButtonClicked;
            View.ButtonClick -= ButtonClicked;
        }

        private void OnPromoPopupShown()
        {
            // Re-enables the elements that Initialize disabled, once the view reports it has
            // finished showing.
            View.EnableViewElements();
        }

        protected override void ClosePopupRequested()
        {
            CloseButtonClicked();
        }

        private void CloseButtonClicked()
        {
            // Only the close path shows the queued popups; the action button path does not call
            // ShowQueuedPopups.
            JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowQueuedPopups();
            ClosePromoPopup();
        }

        private void ButtonClicked()
        {
            // Facebook friends permission popups stay open after the action button is pressed;
            // every other type closes and is logged as a commit.
            bool shouldClosePopup = ShouldPopupBeClosed(PopupData.PopupType);

            if (shouldClosePopup)
            {
                ClosePromoPopup(true);
            }

            // Dispatched after the close in both cases. For RebuildIsland this gives exactly one
            // signal, because the committed close skips the extra dispatch in ClosePromoPopup.
            DispatchClickSignal();
        }

        private void DispatchClickSignal()
        {
            // Copies the popup's identifying, purchase and bundle fields so click handlers can act
            // without this mediator.
            PromoPopupClickData promoPopupClickData = new PromoPopupClickData
                                                      {
                                                          PopupSerialNumber = PopupData.PopupSerialNumber,
                                                          PopupGroupType = PopupData.PopupGroupType,
                                                          PopupType = PopupData.PopupType,
                                                          PremiumItemId = PopupData.PremiumItemId,
                                                          ExtraData = PopupData.ExtraData,
                                                          PromotionId = PopupData.PromotionId,
                                                          AppleIapItemIdsRestriction = PopupData.AppleIapItemIdsRestriction,
                                                          GoogleIapItemIdsRestriction = PopupData.GoogleIapItemIdsRestriction,
                                                          ShownAtTime = _popupShownAtTime,
                                                          BundleItems = PopupData.BundleItems,
                                                          PromoPopupBundlePriceTier = PopupData.PromoPopupBundlePriceTier,
                                                          IsOneTimeOffer =  PopupData.IsOneTimeOffer
                                                      };
            ClickedSignal.Dispatch(promoPopupClickData);
        }

        private bool ShouldPopupBeClosed(PromotionalPopupType promoPopupType)
        {
            return promoPopupType != PromotionalPopupType.FacebookFriendsPermission;
        }

        private void LogPromoPopupOpened()
        {
            _popupShownAtTime = Time.time;
            AnalyticsManager.LogPromoPopupOpened(PopupData.PromotionId, PopupData.PopupType, ShowPromoPopupSignal.Trigger,
                                                 PopupData.ExtraData, PopupData.PopupGroupType);
        }

        private void LogPromoPopupClosed(bool closedByActionButton)
        {
            // Commit means the action button closed the popup; Close means it was dismissed.
            PromoPopupActionTakenType actionTaken = closedByActionButton
                                                        ? PromoPopupActionTakenType.Commit
                                                        : PromoPopupActionTakenType.Close;

            // The open duration is measured from the opening log, e.g. opened at Time.time 12.5
            // and closed at 20.0 gives 7.5 seconds.
            AnalyticsManager.LogPromoPopupClosed(PopupData.PromotionId, PopupData.PopupType, ShowPromoPopupSignal.Trigger,
                                                 actionTaken, Time.time - _popupShownAtTime, PopupData.ExtraData, PopupData.PopupGroupType);
        }

        private void ClosePromoPopup(bool closedByActionButton = false)
        {
            LogPromoPopupClosed(closedByActionButton);

            // A dismissed RebuildIsland popup still dispatches the click signal, so its click
            // handling runs even when the player closes it.
            if (!closedByActionButton && PopupData.PopupType == PromotionalPopupType.RebuildIsland)
                DispatchClickSignal();

            CloseView(View);
        }

        private bool OnPopupCloseRequested()
        {
            ClosePromoPopup();
            return true;
        }

        private void LockInput()
        {
            // UGuiOnly keeps UI input active while the popup holds the lock; Remove releases it.
            InputLockRequest lockRequest = new InputLockRequest(InputMode.UGuiOnly, "Exit Popup Lock", "Lock input during popup", false);
            _inputLock = InputManager.LockInput(lockRequest);
        }

        private void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }

        private void InitializePromoPopupView()
        {
            View.SetContentImage(PopupData.ContentImageTexture);

            // Only in-app purchase and special bundle sale popups can use the price button built
            // from store data.
            bool isPopupTypeIapRelated = PopupData.PopupType == PromotionalPopupType.InAppPurchase ||
                                         PopupData.PopupType == PromotionalPopupType.SpecialBundleSale;
            // If an IAP-related popup has the dynamic button turned off, it falls through to the
            // image button, as does every other type except NoButton.
            bool shouldUseDynamicButton = isPopupTypeIapRelated && PopupData.UseDynamicIapButton;

            if (shouldUseDynamicButton)
            {
                DisplayDynamicDiscountButton();
            }
            else if (PopupData.PopupType != PromotionalPopupType.NoButton)
            {
                DisplayCustomImageButton();
            }
            else
            {
                View.SwitchNoButtonMode();
            }
        }

        private void DisplayDynamicDiscountButton()
        {
            string internalProductId = PopupData.PremiumItemId;
            // The popup stores the internal item id; price and currency are looked up through the
            // matching external store id.
            string externalProductId = PirateKingsShop.GetExternalIdByInternalId(internalProductId);
            Color? buttonColor = PopupData.DefaultButtonColorHex.ToRgbColor();
            string priceText = PirateKingsShop.GetFormattedPriceByExternalId(externalProductId);
            string currencyCode = PirateKingsShop.GetCurrencyCodeByExternalId(externalProductId);
            View.DisplayDynamicButton(buttonColor, priceText, currencyCode);

            // The discount badge needs both the item listed in the shop's ProductIds and the
            // popup's ShowDiscountAmount flag.
            bool shouldDisplayDiscount = PirateKingsShop.ProductIds.Contains(internalProductId) && PopupData.ShowDiscountAmount;

            if (shouldDisplayDiscount)
            {
                PremiumItem item = PirateKingsShop.GetPremiumItemByInternalId(internalProductId);

                // Without a premium item, the price button stays shown but no badge or old price
                // appears.
                if (item == null)
                {
                    return;
                }

                Color? discountColor = PopupData.DiscountColorHex.ToRgbColor();
                string discountText = string.Format(PERCENTAGE_FORMAT, item.ItemDiscountAmount);
                View.DisplayDiscountImage(discountColor, discountText);

                // The old, pre-discount price appears only for a positive discount.
                int discountPercentage = item.ItemDiscountAmount;
                if (PopupData.ShowDiscountAmount && discountPercentage > 0)
                {
                    float postPrice = 0;
                    // Parses the formatted price text shown on the button; if parsing fails,
                    // postPrice is 0.
                    float.TryParse(priceText, out postPrice);
                    // Converts the whole percentage to a fraction, e.g. 25 becomes 0.25, before
                    // deriving the price before the discount.
                    float discountValue = (float)discountPercentage / 100;
                    float prePrice = MathUtil.GetPricePreDiscount(postPrice, discountValue);
                    // Shown with two decimals, e.g. 12.5 becomes "12.50".
                    string discountPricePreString = prePrice.ToString("F2");
                    View.SetOldPrice(discountPricePreString);
                }
            }
        }

        private void DisplayCustomImageButton()
        {
            View.DisplayCustomImageButton(PopupData.ButtonImageTexture);
        }

        private void DisplayPromoPopup()
        {
            View.Show();
        }

        private void PositionPopupElements()
        {
            // All three offsets come straight from PopupData's X/Y fields.
            Vector2 closeButtonOffset = new Vector2(PopupData.CloseButtonOffsetX, PopupData.CloseButtonOffsetY);
            Vector2 buttonOffset = new Vector2(PopupData.ButtonOffsetX, PopupData.ButtonOffsetY);
            Vector2 contentImageCenter = new Vector2(PopupData.ContentImageCenterOffsetX, PopupData.ContentImageCenterOffsetY);

            View.PositionPopupElements(closeButtonOffset, buttonOffset, contentImageCenter);
        }
    }
}
