/*
 * Controls the premium store screen. OnRegister attaches the special-offer purchase button,
 * premium item clicks, successful purchases (which close the store) and the special-offer chest
 * animation end, then sets the shop timer. OnEnabled attaches the wood-bar ribbon, fills the
 * status bar, rebuilds the cash and spin item lists and configures the special-offer bundle area.
 * Clicking an item either opens an upsell popup or buys it directly. A cancelled native purchase
 * may show a one-time triggered promotion. Closing locks all input until the store has finished
 * hiding, and some close paths show a store-exit promotion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Framework.Signals.PremiumStore;
using PirateKings.Assets.Scripts.Framework.Views.PremiumStore;
using PirateKings.Assets.Scripts.GUI.Popups.MessagePopups;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Assets.Scripts.Managers;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.Billing;
using PirateKings.Game.Events;
using PirateKings.Input;
using PirateKings.InAppPurchase;
using PirateKings.Managers.Analytics;
using PirateKings.Managers.IncentiveManager;
using strange.extensions.mediation.impl;
using UnityEngine;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects;

namespace PirateKings.Assets.Scripts.Framework.Mediators.PremiumStore {
    public class PremiumStoreMediator : Mediator
    {
	    /// <summary>
	    /// Seconds that OnSpecialOfferChestAnimationEnd passes to CoroutineService.WaitFor between
	    /// starting the claim animations and resetting the text layer order.
	    /// </summary>
	    private const float UPDATE_STATUS_BAR_ANIMATION_DELAY = 1.5f;
	    /// <summary>
	    /// Taken in Close and released at the end of the CloseView coroutine.
	    /// </summary>
	    private InputLockObject _inputLock;

        #region Properties

        //Top WoodBar
        [Inject]
        public ITopWoodBar TopWoodBar { get; set; }

        //View
        [Inject]
        public PremiumStoreView View { get; set; }

        //Input Manager
        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        [Inject]
        public IPromoService PromoService { get; set; }

        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        [Inject]
        public IPirateKingsGameplayEventBus GameplayEventBus { get; set; }

        [Inject]
        public IPirateKingsAnimationsEventBus AnimationEvents { get; set; }

        [Inject]
        public ISpecialOfferBundleDataManager SpecialOfferBundleManager { get; set; }

        [Inject]
        public SlotMachine SlotMachine { get; set; }

        [Inject]
        public CKMClient CkmClient { get; set; }

        [Inject]
        public IPirateKingsShop PirateKingsShop { get; set; }

	    [Inject]
	    public IPopupManager PopupManager { get; set; }

        /// <summary>
        /// Special offer purchase button trigger service signal.
        /// </summary>
        [Inject]
        public PurchaseSpecialOfferBundleSignal PurcahseSpecialOfferSignal { get; set; }

        #endregion
        #region Methods

        public override void OnRegister()
        {
	        base.OnRegister();
            SubscribeToViewEvents();
            GameplayEventBus.PremiumItemClicked += OnPremiumItemClicked;
	        // Any successful in-app purchase reported by GUIManager closes the store.
	        GUIManager.Instance.OnSuccessfulIAP += OnSuccessfulIAP;
            AnimationEvents.SpecialOfferChestAnimationEnd -= OnSpecialOfferChestAnimationEnd;
            AnimationEvents.SpecialOfferChestAnimationEnd += OnSpecialOfferChestAnimationEnd;
            SetShopTimer();
        }

	    private void OnSuccessfulIAP()
	    {
		    Close();
	    }

	    private void SetShopTimer()
        {
            // When the login response allows it, the timer starts from RemainingSaleSecondsV34 and
            // is shown; otherwise it is hidden.
            if (LoginResponseContainer.LoginResponse.IsPremiumStoreTimerVisible)
            {
                TopWoodBar.ShopTimer.Initialize(LoginResponseContainer.LoginResponse.RemainingSaleSecondsV34, raw: false);
                TopWoodBar.ShopTimer.Show();
            }
            else
            {
                TopWoodBar.ShopTimer.Hide();
            }
        }

        public override void OnRemove()
        {
	        base.OnRemove();
            UnsubscribeFromViewEvents();
            GameplayEventBus.PremiumItemClicked -= OnPremiumItemClicked;
            AnimationEvents.SpecialOfferChestAnimationEnd -= OnSpecialOfferChestAnimationEnd;
            // The null check lets removal finish even when the GUIManager instance no longer
            // exists.
            if (GUIManager.Instance != null)
            {
                GUIManager.Instance.OnSuccessfulIAP -= OnSuccessfulIAP;
            }
        }

        private void OnSpecialOfferChestAnimationEnd()
	    {
		    // Claim animations start first; the delayed action then resets the text layer order
		    // and ends the animation sequence.
		    UpdateStatusBar();

		    CoroutineService.WaitFor(() =>
		    {
			    View.PlayerStatusBar.ResetAnimatedTextLayerOrder();
				// A one-time offer was just bought, so the store hides, rebuilds the offer area
				// and shows again before the sequence end is reported. Any other offer reports the
				// end immediately.
				if (SpecialOfferBundleManager.IsOneTimeOffer)
				{
					CoroutineService.StartCoroutine(ReopenAfterOneTimeOfferBought(AnimationEvents.ReportSpecialOfferAnimationSequenceEnd));
				}
				else
				{
					AnimationEvents.ReportSpecialOfferAnimationSequenceEnd();
				}
			}, UPDATE_STATUS_BAR_ANIMATION_DELAY);
	    }

	    private void UpdateStatusBar()
	    {
		    // Each bundle item plays the claim animation for its resource type. Types outside
		    // these four play nothing. Cash passes Amount as it is, while spins, shields and slot
		    // machine coins cast it to int.
		    List<BundleItem> bundleItems = SpecialOfferBundleManager.BundleItems;
		    foreach (BundleItem bundleItem in bundleItems)
		    {
			    switch (bundleItem.Valuable)
			    {
				    case PlayerResourceType.Cash:
						View.PlayerStatusBar.PlayCashClaimed(bundleItem.Amount);
				    	break;
				    case PlayerResourceType.Spins:
						View.PlayerStatusBar.PlaySpinsClaimed((int)bundleItem.Amount);
				    	break;
				    case PlayerResourceType.Shield:
						View.PlayerStatusBar.ShowShieldClaimed((int)bundleItem.Amount);
				    	break;
				    case PlayerResourceType.SlotMachineCoin:
					    View.PlayerStatusBar.PlayDailyCoinClaimed((int)bundleItem.Amount);
					    break;
			    }
		    }
	    }
	    #region ViewObserving

        private void SubscribeToViewEvents()
        {
            View.SpecialOfferPurchaseButtonClick -= OnPurhaseSpecialOfferButtonClick;                          
            View.SpecialOfferPurchaseButtonClick += OnPurhaseSpecialOfferButtonClick;
        }

        private void UnsubscribeFromViewEvents()
        {
            View.SpecialOfferPurchaseButtonClick -= OnPurhaseSpecialOfferButtonClick;
        }

        #endregion

        #region WoodBarObserving

        public override void OnEnabled()
        {
	        base.OnEnabled();
            TopWoodBar.RibbonButtonClicked += OnWoodBarRibbonClicked;
            // The status bar, item list and offer area are rebuilt on every enable, so they
            // reflect current data each time the store opens.
            UpdateStatusBarInfo();
            ShowStoreItems();
            ProcceedSpecialOfferData();
        }

        private void ShowStoreItems()
        {
            // Clearing first keeps repeated enables from duplicating items. Cash package items are
            // added before spin package items, and a missing package or item list is skipped.
            View.ClearItems();
            LoginResponse loginResponse = LoginResponseContainer.LoginResponse;
            foreach (ClientPremiumPackage package in new[] { loginResponse.CashStorePremiumPackage, loginResponse.SpinStorePremiumPackage })
            {
                if (package == null || package.Items == null)
                {
                    continue;
                }

                foreach (PremiumItem premiumItem in package.Items)
                {
                    View.AddItem(premiumItem, PirateKingsShop.GetFormattedPriceByExternalId(premiumItem.ExternalId), PirateKingsShop.GetCurrencyCodeByExternalId(premiumItem.ExternalId));
                }
            }
        }

        /// <summary>
        /// Decides how the offer area looks. An invalid offer, an already bought one-time offer, or
        /// a banner whose image is missing gives no-bundle mode. Otherwise the area is in bundle
        /// mode and shows either the loaded image or fallback layouts. A non-banner offer also
        /// needs its premium item, button colours, price and timer. For example, a valid non-banner
        /// offer with no image gets fallback layouts built from IsOneTimeOffer and BundleItems
        /// before its purchase button is set up.
        /// </summary>
        private void ProcceedSpecialOfferData()
        {
            var manager = JellyServiceLocator.SpecialOfferBundleBundleDataManager;
            bool hasValidSpecialOffer = manager.HasSpecialOffer && manager.IsBundleDataValid;
            // Checked before the rest so that a one-time offer bought in this session is never
            // shown again. ReopenAfterOneTimeOfferBought depends on this check to switch the store
            // to no-bundle mode.
            bool existsOneTimeOffer = hasValidSpecialOffer && manager.IsOneTimeOffer && manager.IsOneTimeOfferBought;

            if (existsOneTimeOffer)
            {
                Debugger.Log("Special Offer: Wont'f be shown, was already purchased in this session", Debugger.LogLevelType.Log);
                View.SetNoBundleMode();
                return;
            }

            if (hasValidSpecialOffer)
            {
                if (manager.IsBanner && !manager.IsImageLoaded)
                {
                    Debugger.Log("Special Offer: IsBanner==true, image wasn't loaded", Debugger.LogLevelType.Log);
                    View.SetNoBundleMode();
                    return;
                }

                View.SetWithBundleMode();

                if (manager.IsImageLoaded)
                {
                    View.DisableFallbackLayouts();
                    View.SetBundleImage(manager.ImageSprite);
                }
                else
                {
                    View.EnableFallbackLayouts();
                    View.SetBundleFallbackImage();
                    View.ConfigureFallbackLayout(manager.IsOneTimeOffer, manager.BundleItems);
                }

                if (!manager.IsBanner)
                {
                    // When the premium item is missing, no-bundle mode is set after the bundle
                    // mode and image were already applied above.
                    if (PirateKingsShop.GetPremiumItemByInternalId(manager.InternalId) == null)
                    {
                        Debugger.Log("Special Offer: Has no such premium item", Debugger.LogLevelType.Log);
                        View.SetNoBundleMode();
                        return;
                    }

                    // Custom colours are used only when both are present; if one is missing, the
                    // defaults apply.
                    bool IsColorPresented = manager.LightestButtonColor.HasValue &&
                                            manager.DarkestButtonColor.HasValue;
                    if (IsColorPresented)
                    {
                        View.ConfigurePurchaseButtonColors(manager.LightestButtonColor.Value, manager.DarkestButtonColor.Value, Color.black);
                    }
                    else
                    {
                        View.ConfigurePurchaseButtonDefaultColors();
                    }

                    PremiumItem premiumItem = PirateKingsShop.GetPremiumItemByInternalId(manager.InternalId);
                    string currencyCode = PirateKingsShop.GetCurrencyCodeByExternalId(premiumItem.ExternalId);
                    string price = PirateKingsShop.GetFormattedPriceByExternalId(premiumItem.ExternalId);
                    View.SetPurchaseButtonData(price, currencyCode);

                    if (manager.IsTimeLimited)
                    {
                        // A time-limited offer shows a countdown from
                        // CalculateRemainingTimeSeconds, read once here.
                        View.SetTimerMode(manager.CalculateRemainingTimeSeconds());
                    }
                    else
                    {
                        View.SetNoTimerMode();
                    }
                    View.TurnOnBannerButton();
                }
                else
                {
                    // A banner has no purchase button, so no price or timer is set up for it.
                    View.TurnOffBannerButton();
                    View.ConfigureBannerOnly();
                }
            }
            else
            {
                Debugger.Log(string.Format("Special Offer: Won't show: HasSpecialOffer={0}, IsValid: {1}", manager.HasSpecialOffer, manager.IsBundleDataValid), Debugger.LogLevelType.Log);
                View.SetNoBundleMode();
            }
        }

        public override void OnDisabled()
	    {
	        base.OnDisabled();
            TopWoodBar.RibbonButtonClicked -= OnWoodBarRibbonClicked;
        }

        private void OnWoodBarRibbonClicked()
        {
            // The store closes first. The store-exit promotion is considered only when the promo
            // service has no queued actions.
            Close();

            if (!PromoService.HasQueuedActions)
            {
                ShowTriggeredPromotionStoreClosedIfPossible();
            }
        }

        private void ShowTriggeredPromotionStoreClosedIfPossible()
        {
            TriggeredSalePremiumItem storeNonPurchaseItem = LoginResponseContainer.LoginResponse.StoreNonPurchaseItem;
            if (storeNonPurchaseItem == null || storeNonPurchaseItem.PremiumItem == null)
            {
                return;
            }

            // The item is cleared before the popup is shown, so this promotion appears at most
            // once per login response.
            LoginResponseContainer.LoginResponse.StoreNonPurchaseItem = null;

            string msg = LoginResponseContainer.LoginResponse.Variables.out_of_store_msg;
            var popupData = new TriggeredPromoPopupData(storeNonPurchaseItem.PremiumItem, msg);
            PopupManager.ShowPopup(PopupNamesType.TriggeredPromotion, popupData);
        }
        
        #endregion

        #region Input lock

        private void Close()
        {
            View.PlayerStatusBar.ResetAnimatedTextLayerOrder();
            // InputMode.None blocks all input while the store animates out; CloseView releases the
            // lock.
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.None, "Premium Store", "Premium Store Closing"));
            CoroutineService.StartCoroutine(CloseView());
            AnalyticsManager.LogStoreClose();
        }

        #endregion

        private void UpdateStatusBarInfo()
        {
            // Coin count comes from the slot machine; cash, spins and shields come from the latest
            // player image.
            int coinsCount = SlotMachine.CoinCount; 
            long cash = CkmClient.LatestPlayerImage.Cash;
            int spins = CkmClient.LatestPlayerImage.Spins;
            int shields = CkmClient.LatestPlayerImage.Shields;
            View.InitializeStatusBar(cash, spins, coinsCount, shields);
        }

        private IEnumerator ReopenAfterOneTimeOfferBought(Action callback)
        {
            // Each step waits for the previous one: hide, rebuild the offer area, show, then
            // invoke the callback.
            yield return CoroutineService.StartCoroutine(View.Hide());
            ProcceedSpecialOfferData();
            yield return CoroutineService.StartCoroutine(View.Show());
            callback.SafeInvoke();
        }

        private IEnumerator CloseView()
        {
            // The wood-bar close runs alongside the hide and is not waited on. Input unlocks once
            // View.Hide finishes.
            CoroutineService.StartCoroutine(TopWoodBar.Close());
            yield return CoroutineService.StartCoroutine(View.Hide());
            InputManager.UnlockInput(_inputLock);
        }


        #region Observers


        private void OnPurhaseSpecialOfferButtonClick()
        {
            PurcahseSpecialOfferSignal.Dispatch();
        }

        private void OnPremiumItemClicked(PremiumItem premiumItem)
        {
	        // A clicked item that maps to an upsell item opens the upsell popup instead of buying.
	        // The data built here holds the upsell item and the shop products for both the upsell
	        // and the clicked item.
	        PremiumItem upsaleItem = PirateKingsShop.GetPremiumItemByInternalId(PirateKingsShop.TryGetUpsaleIdByInternalId(premiumItem.ID));
	        if (upsaleItem != null)
	        {
		        var upsaleData = new UpsalePopupData(upsaleItem, PirateKingsShop.GetShopProductByExternalId(upsaleItem.ExternalId), PirateKingsShop.GetShopProductByExternalId(premiumItem.ExternalId));
		        PopupManager.ShowPopup(PopupNamesType.Upsale, upsaleData);
		        return;
	        }

	        var request = GetBuyProductRequest(premiumItem.ExternalId, premiumItem.ID,
	                                                   View.OpenStoreTriggerButton);
	        // With no upsell, the purchase request carries a trigger derived from the button that
	        // opened the store.
	        PirateKingsShop.BuyProduct(request).Then(resultType => OnPurchaseResponse(premiumItem, resultType));
        }

        private void OnPurchaseResponse(PremiumItem premiumItem, BuyProductResultType result)
        {
	        // A cancelled purchase is not passed to GUIManager; it only tries the
	        // native-store-exit promotion. All other results go to GUIManager.
	        if (result == BuyProductResultType.Canceled)
	        {
		        ShowTriggeredPromotionNativeStoreClosedIfPossible();
	        }
	        else
	        {
		        GUIManager.Instance.OnPurchaseResponse(premiumItem, result);
	        }
        }

        private void ShowTriggeredPromotionNativeStoreClosedIfPossible()
        {
	        TriggeredSalePremiumItem nativeNonPurchaseItem = LoginResponseContainer.LoginResponse.NativeNonPurchaseItem;
	        if (nativeNonPurchaseItem == null || nativeNonPurchaseItem.PremiumItem == null)
	        {
		        return;
	        }

	        // Cleared before showing, so this promotion also appears at most once per login
	        // response.
	        LoginResponseContainer.LoginResponse.NativeNonPurchaseItem = null;

	        string msg = LoginResponseContainer.LoginResponse.Variables.out_of_native_store_msg;
	        var popupData = new TriggeredPromoPopupData(nativeNonPurchaseItem.PremiumItem, msg);
	        PopupManager.ShowPopup(PopupNamesType.TriggeredPromotion, popupData);
        }

        private BuyProductRequest GetBuyProductRequest(string productExternalId, string productInternalId, PremiumStoreAnalytics.OpenStoreButton openStoreButtonType)
        {
	        // Store with an empty trigger is the default. Challenge and Raffle switch to Popup and
	        // use the enum name as the trigger; for example, Raffle yields Popup with the trigger
	        // "Raffle".
	        PurchaseTriggerType triggerType = PurchaseTriggerType.Store;
	        string trigger = string.Empty;

	        switch (openStoreButtonType)
	        {
		        case PremiumStoreAnalytics.OpenStoreButton.Challenge:
		        case PremiumStoreAnalytics.OpenStoreButton.Raffle:
			        triggerType = PurchaseTriggerType.Popup;
			        trigger = openStoreButtonType.ToString();
			        break;
	        }
	        
	        return new BuyProductRequest(productExternalId, productInternalId, triggerType, trigger);
        }

        #endregion

        #endregion
    }
}
