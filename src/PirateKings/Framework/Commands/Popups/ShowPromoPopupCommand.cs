/*
 * Shows a server-driven promotional popup after checking its data, waiting for billing when it
 * sells an in-app item, and downloading its images. Execute retains the command, locks input to
 * UI-only and reads validation and popup data for the signal's popup. It then either fails
 * validation or continues in ProcceedPromoData, which may poll billing readiness in a coroutine
 * and then shows a dark background with a loader and starts the image download. The download
 * callback either displays the popup after Release or fails. Every failure route logs an analytics
 * reason and ends in GeneralFailed, and a background tap after a grace period cancels the same
 * way.
 */
namespace PirateKings.Framework.Commands.Popups
{
  using PirateKings.Framework.DataTypes;
  using PirateKings.Framework.Services;
  using PirateKings.Framework.Services.Billing;
  using PirateKings.Framework.Signals.Popups;
  using JellyTools.Extensions;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine;
  using Darkbackground = PirateKings.GUI.Darkbackground;

  /// <summary>
  /// Command for showing promotional popups
  /// </summary>
  public class ShowPromoPopupCommand : strange.extensions.command.impl.Command
  {
    private const string LOG_PROMO_DATA_STRING_FORMAT = "Promotional popup show requested with type '{0}' and extra data '{1}'";
    private const string PROMO_POPUP_CONTENT_NULL = "Recived Promo popup: Content is null";
    private const string TIMEOUT_POPUP_STRING_FORMAT = "{0}, Timeout took: {1}ms";
    /// <summary>
    /// Used both as the billing wait limit in BillingAwaiter and as the download timeout passed to
    /// Download.
    /// </summary>
    private const float STORE_INIT_TIMEOUT_SECONDS = 5f;
    private const string PROMO_POPUP_CLOSED_BY_USER_BEFOR_LOADING = "Promo popup closed by use before loading";
    /// <summary>
    /// Fallback grace period, in seconds, before a background tap can cancel loading.
    /// </summary>
    private const float DEFAULT_ENABLE_TOUCH_AFTER_SECONDS = 5;

    /// <summary>
    /// Reason strings sent with LogPromoPopupFailed, one per failure route: invalid data, asset
    /// download, billing not ready, missing store item and user dismissal.
    /// </summary>
    private const string PROMO_POPUP_DATA_RECEIVED_INVALID_FAIL_REASON = "PromoDataInvalid";
    private const string PROMO_POPUP_ASSETS_LOADING_FAILED_REASON = "PromoAssetsLoadingFailed";
    private const string PROMO_POPUP_BILLING_INITIALIZATION_FAILED_REASON = "BillingInitializationFailed";
    private const string PROMO_POPUP_PREMIUM_ITEM_IS_MISSING_IN_BILLING = "PremiumItemMissing";
    private const string PROMO_POPUP_DISMISSED_BY_USER = "DismissedByUser";

    [Inject]
    public IPromoService PromoService { get; set; }

    [Inject]
    public IPopupManager PopupManager { get; set; }

    [Inject]
    public ICoroutineService CoroutineService { get; set; }

    [Inject]
    public BackgroundClickedSignal BackgroundClickedSignal { get; set; }

    [Inject]
    public FailedToLoadPromoPopup FailedToLoadSignal { get; set; }

    [Inject]
    public PirateKings.Input.ILegacyInputManager InputManager { get; set; }

    [Inject]
    public ShowPromoPopupSignal ShowPromoPopupSignal { get; set; }

    [Inject]
    public IPirateKingsShop PirateKingsShop { get; set; }

    /// <summary>
    /// Lock taken in Execute; it is released by CleanUpScreen, or directly when Execute returns
    /// early.
    /// </summary>
    private PirateKings.Input.InputLockObject _inputLock;
    /// <summary>
    /// Coroutine handles are kept so GeneralFailed can stop a billing wait or a download that is
    /// still in flight.
    /// </summary>
    private Coroutine _waitForBillingInitCoroutine;
    private Coroutine _loadPopupContentCoroutine;

    /// <summary>
    /// Moment after which background taps are honoured, set once in Execute.
    /// </summary>
    private System.DateTime _startReactOnTouchDateTime;

    /// <summary>
    /// Grace period in seconds, taken from the login variables when a positive value is present and
    /// otherwise the 5-second default. For example, loading_popup_timeout_ms 2500 gives 2.5, while
    /// 0 or no login response gives 5.
    /// </summary>
    private float ReactOnBackgroundTouchAfterSeconds
    {
      get
      {
        if (LoginResponseContainer.LoginResponse != null && LoginResponseContainer.LoginResponse.Variables.loading_popup_timeout_ms > 0)
        {
          return LoginResponseContainer.LoginResponse.Variables.loading_popup_timeout_ms / 1000.0f;
        }
        else
        {
          return DEFAULT_ENABLE_TOUCH_AFTER_SECONDS;
        }
      }
    }
    /// <summary>
    /// Maps the popup serial to the group letter that is reported to analytics and passed to the
    /// popup.
    /// </summary>
    private IDictionary<PromoPopupSerialNumberType, string> _popupSerialToGroupType = new Dictionary<PromoPopupSerialNumberType, string>
    {
      { PromoPopupSerialNumberType.PopupA, "A" },
      { PromoPopupSerialNumberType.PopupB, "B" }
    };

    private global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupData PromoData { get; set; }

    private PromoValidationData ValidationData { get; set; }

    private string PopupGroupType
    {
      get
      {
        return GetDisplayedPopupGroupType();
      }
    }

    public override void Execute()
    {
      Retain();
      // The grace deadline is fixed now, so OnBackgroundClicked ignores taps during the first
      // seconds of loading.
      _startReactOnTouchDateTime = System.DateTime.Now.AddSeconds(ReactOnBackgroundTouchAfterSeconds);
      _inputLock = InputManager.LockInput(new PirateKings.Input.InputLockRequest(PirateKings.Input.InputMode.UGuiOnly, "Promo Popup Input Lock", "Lock input during promo popup", false));

      ValidationData = PromoService.GetValidationDataForPopup(ShowPromoPopupSignal.PopupToShow);
      PromoData = PromoService.GetDataForPopup(ShowPromoPopupSignal.PopupToShow);

      // Empty data or an active tutorial stops here with input unlocked, without logging a failure
      // or dispatching the failure signal.
      if (ValidationData.PromoDataEmpty || ValidationData.IsInTutorial)
      {
        InputManager.UnlockInput(_inputLock);
        return;
      }
      
      if (!ValidationData.IsValid)
      {
        ValidationFailed(ValidationData);
      }
      else
      {
        ProcceedPromoData(ValidationData, PromoData);
      }
    }

    public override void Release()
    {
      // CleanUpScreen removes the background listener, unlocks input and hides the loader before
      // the base release.
      CleanUpScreen();
      base.Release();
    }

    private string GetDisplayedPopupGroupType()
    {
      string popupTypeValue = string.Empty;
      // TryGetValue overwrites the initial value on a miss, so a serial that isn't in the map
      // yields null.
      _popupSerialToGroupType.TryGetValue(ShowPromoPopupSignal.PopupToShow, out popupTypeValue);
      return popupTypeValue;
    }

    /// <summary>
    /// For invalid data, this logs the invalid-data reason plus the validation errors, then takes
    /// the shared failure path.
    /// </summary>
    private void ValidationFailed(PromoValidationData validationData)
    {
      AnalyticsManager.LogPromoPopupFailed(PromoData.PromotionId, PromoData.PromotionalPopupType, ShowPromoPopupSignal.Trigger, PROMO_POPUP_DATA_RECEIVED_INVALID_FAIL_REASON, PromoData.ExtraData, PopupGroupType);
      string errorMessage = validationData.GetErrorValidationString();
      Debugger.Log(errorMessage, Debugger.LogLevelType.Error);
      GeneralFailed();
    }

    private void InAppPromoFailed(bool isBillingInitialized, PromoValidationData validationData)
    {
      // Billing that never became ready within the timeout and a store item that is missing are
      // reported with different reasons.
      if (!isBillingInitialized)
      {
        AnalyticsManager.LogPromoPopupFailed(PromoData.PromotionId, PromoData.PromotionalPopupType, ShowPromoPopupSignal.Trigger, PROMO_POPUP_BILLING_INITIALIZATION_FAILED_REASON, PromoData.ExtraData, PopupGroupType);
        Debugger.Log("Promotional popup: Got InApp promo, but shop manager is not initialized. Package: " + validationData.PremiumItemId, Debugger.LogLevelType.Error);
      }
      else
      {
        AnalyticsManager.LogPromoPopupFailed(PromoData.PromotionId, PromoData.PromotionalPopupType, ShowPromoPopupSignal.Trigger, PROMO_POPUP_PREMIUM_ITEM_IS_MISSING_IN_BILLING, PromoData.ExtraData, PopupGroupType);
        Debugger.Log("Promotional popup: Got InApp promo, but Package" + validationData.PremiumItemId + " is missing in billing manager", Debugger.LogLevelType.Error);
      }
      GeneralFailed();
    }

    private void ContentLoadingFailed(PromoPopupContentData contentData)
    {
      AnalyticsManager.LogPromoPopupFailed(PromoData.PromotionId, PromoData.PromotionalPopupType, ShowPromoPopupSignal.Trigger, PROMO_POPUP_ASSETS_LOADING_FAILED_REASON, PromoData.ExtraData, PopupGroupType);

      // The timeout is read from the login variables only for the trace entry; it does not change
      // this failure path.
      int timoutMilliseconds = LoginResponseContainer.LoginResponse.Variables.loading_popup_timeout_ms;
      string logMessage = string.Format(TIMEOUT_POPUP_STRING_FORMAT, PROMO_POPUP_CONTENT_NULL, timoutMilliseconds);
      JellyTools.JellyServiceLocator.TraceLogManager.WriteEntry(logMessage, TraceLog.JellyLogCategory.Main);

      // A RebuildIsland promo had its island items destroyed in ProcceedPromoData, so this failure
      // rebuilds the island instead of leaving it empty.
      if (PromoData.PromotionalPopupType == global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.RebuildIsland)
      {
        RebuildIsland();
      }

      // The button image is logged only when the popup was expected to have one.
      if (contentData.NoButton)
      {
        Debugger.Log("Promo popup: Content loading failed. Content Image: " + contentData.ContentImageTexture, Debugger.LogLevelType.Error);
      }
      else
      {
        Debugger.Log("Promo popup: Content loading failed. Content Image: " + contentData.ContentImageTexture + ", Button Image: " + contentData.ButtonImageTexture, Debugger.LogLevelType.Log);
      }

      GeneralFailed();
    }

    /// <summary>
    /// Transitions to the player's island view and rebuilds the island from the callback passed to
    /// TransitionTo.
    /// </summary>
    private void RebuildIsland()
    {
      JellyTools.JellyServiceLocator.CoroutineService.StartCoroutine(
        JellySingletonHolder<TransitionManager, TransitionManager>.Instance.TransitionTo(TransitionManager.TransitionState.MyIslandView, TransitionManager.TransitionTrigger.None,
        () =>
        {
          JellySingletonHolder<IslandManager, IslandManager>.Instance.PlayerIsland.Rebuild();
        }));
    }

    private void CanceledByUserFailed()
    {
      AnalyticsManager.LogPromoPopupFailed(PromoData.PromotionId, PromoData.PromotionalPopupType, ShowPromoPopupSignal.Trigger, PROMO_POPUP_DISMISSED_BY_USER, PromoData.ExtraData, PopupGroupType);
      JellyTools.JellyServiceLocator.TraceLogManager.WriteEntry(PROMO_POPUP_CLOSED_BY_USER_BEFOR_LOADING, TraceLog.JellyLogCategory.Main);
      if (PromoData.PromotionalPopupType == global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.RebuildIsland)
      {
        RebuildIsland();
      }
      GeneralFailed();
    }

    /// <summary>
    /// Shared end of every failure. It lets queued popups show, undoes the screen state from
    /// DisplayLoadingBackground and Execute, and stops pending coroutines so no callback arrives
    /// afterwards. It then tells listeners which popup failed and fails the command.
    /// </summary>
    private void GeneralFailed()
    {
      JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowQueuedPopups();
      CleanUpScreen();
      PopupManager.HideBackground();

      CoroutineService.StopCoroutine(_waitForBillingInitCoroutine);
      CoroutineService.StopCoroutine(_loadPopupContentCoroutine);

      FailedToLoadSignal.Dispatch(ShowPromoPopupSignal.PopupToShow);
      Fail();
    }

    private void CleanUpScreen()
    {
      BackgroundClickedSignal.RemoveListener(OnBackgroundClicked);
      InputManager.UnlockInput(_inputLock);
      PopupManager.HideLoader();
    }
    
    private void ProcceedPromoData(PromoValidationData validationData, global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupData promoData)
    {
      // RebuildIsland promos clear the island before loading; ContentLoadingFailed and
      // CanceledByUserFailed rebuild it if the popup doesn't show.
      if (promoData.PromotionalPopupType == global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.RebuildIsland)
      {
        JellySingletonHolder<IslandManager, IslandManager>.Instance.PlayerIsland.DestroyAllItems();
      }

      // InAppPurchase and SpecialBundleSale sell a store item, so they wait for billing and check
      // the item before loading any content; every other type loads content at once.
      bool isInAppPromo = (promoData.PromotionalPopupType == global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.InAppPurchase || promoData.PromotionalPopupType == global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.SpecialBundleSale);

      if (isInAppPromo)
      {
        WaitForBillingInitialized(initialized =>
        {
          // Both checks must pass: a false initialized flag means the wait timed out, and the
          // premium id must also exist in the shop.
          bool isInAppAvailable = initialized && IsBillingItemExists(validationData.PremiumItemId);

          if (!isInAppAvailable)
          {
            InAppPromoFailed(initialized, validationData);
            return;
          }

          // Background and loader appear only once the billing checks pass, so an in-app failure
          // never shows them.
          DisplayLoadingBackground();
          _loadPopupContentCoroutine = ContinueLoadPopupContent(promoData, PopupContentLoaded);
        });
      }
      else
      {
        DisplayLoadingBackground();
        _loadPopupContentCoroutine = ContinueLoadPopupContent(promoData, PopupContentLoaded);
      }
    }

    private bool IsBillingItemExists(string premiumItemId)
    {
      // The premium id must be among the shop's product ids and must also be found by the shop as
      // an external id.
      bool isBillingItemExists = PirateKingsShop.ProductIds.Contains(premiumItemId)
        && PirateKingsShop.DoesShopProductExistByExternalId(premiumItemId);
      return isBillingItemExists;
    }

    private void PopupContentLoaded(bool isSuccessfullyLoaded, PromoPopupContentData popupData)
    {
      if (!isSuccessfullyLoaded)
      {
        ContentLoadingFailed(popupData);
        return;
      }
      // Release runs before the popup is shown, so the loader is hidden, input is unlocked and the
      // background-tap listener is removed; a tap on the new popup's background can no longer
      // cancel.
      Release();
      DisplayPromoPopup(PromoData, popupData, ValidationData);
    }

    private void DisplayLoadingBackground()
    {
      PopupManager.ShowBackground(Darkbackground.StrangeUguiDarkBackgrounds.BackgroundType.PromoPopupBackground);
      PopupManager.ShowLoader();
      // CleanUpScreen removes this listener again on both success and failure.
      BackgroundClickedSignal.AddListener(OnBackgroundClicked);
    }

    private Coroutine ContinueLoadPopupContent(global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupData promoData, System.Action<bool, PromoPopupContentData> callback)
    {
      PromoPopupContentData contentData = null;
      // NoButton promos and in-app promos with a dynamic IAP button download only the content
      // image; all others also download the action button image.
      if (promoData.PromotionalPopupType == global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.NoButton)
      {
        contentData = PromoPopupContentData.CreateNoButton(CoroutineService, promoData.ContentImageURL);
      }
      else if(
        promoData.PromotionalPopupType == global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.InAppPurchase && promoData.UseDynamicIAPButton)
      {
        contentData = PromoPopupContentData.CreateNoButton(CoroutineService, promoData.ContentImageURL);
      }
      else
      {
        contentData = PromoPopupContentData.CreateWithButton(CoroutineService, promoData.ContentImageURL, promoData.ActionButtonImageURL);
      }

      // Download reports back through callback with a success flag and the content, using the same
      // 5-second limit as the billing wait.
      return CoroutineService.StartCoroutine(contentData.Download(callback, STORE_INIT_TIMEOUT_SECONDS));
    }

    private void DisplayPromoPopup(global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupData promoData, PromoPopupContentData popupContent, PromoValidationData validationData)
    {
      PromoPopupData data = new PromoPopupData()
      {
        PopupSerialNumber = ShowPromoPopupSignal.PopupToShow,
        PopupGroupType = this.PopupGroupType,
        TriggeredByNavButton = ShowPromoPopupSignal.TriggeredByNavButon,
        ButtonImageTexture = popupContent.ButtonImageTexture,
        ContentImageTexture = popupContent.ContentImageTexture,
        PopupType = promoData.PromotionalPopupType,
        RequestedBackground = ImageBackgroundTypeFromPromotionalBackgroundType(promoData.BackgroundType),
        PremiumItemId = validationData.PremiumItemId,
        PromotionId = promoData.PromotionId,
        DefaultButtonColorHex = promoData.ButtonColorHex,
        DiscountColorHex = promoData.DiscountColorHex,
        ShowDiscountAmount = promoData.ShowDiscountAmount,
        ShowOldPrice = promoData.ShowOldPrice,
        CloseButtonOffsetX = promoData.CloseButtonOffsetX,
        CloseButtonOffsetY = promoData.CloseButtonOffsetY,
        ButtonOffsetX = promoData.ButtonOffsetX,
        ButtonOffsetY = promoData.ButtonOffsetY,
        ContentImageCenterOffsetX = promoData.CenterPopupOffsetX,
        ContentImageCenterOffsetY = promoData.CenterPopupOffsetY,
        ExtraData = promoData.ExtraData,
        PremiumItemType = promoData.PremiumItemType,
        AppleIapItemIdsRestriction = promoData.AppleIAPItemIDsRestriction,
        GoogleIapItemIdsRestriction = promoData.GoogleIAPItemIDsRestriction,
        UseDynamicIapButton = promoData.UseDynamicIAPButton
      };
      // Bundle fields are filled only when the server sent a bundle offer; otherwise they keep
      // their defaults.
      if(promoData.PromoPopupBundleOffer != null)
      {
        data.BundleItems = promoData.PromoPopupBundleOffer.BundleItems;
        data.PromoPopupBundlePriceTier = promoData.PromoPopupBundleOffer.PriceTier;
        data.IsOneTimeOffer = promoData.PromoPopupBundleOffer.IsOneTimeOffer;
      }
      //if open popup with command flow, so we choos use has already darkening background.
      data.DontWaitForPreviousBackgroundHide = true;

      PopupManager.ShowPopup(PopupNamesType.Promo, data);
    }

    private void WaitForBillingInitialized(System.Action<bool> callback)
    {
      _waitForBillingInitCoroutine = CoroutineService.StartCoroutine(BillingAwaiter(callback));
    }

    /// <summary>
    /// Polls once per frame on unscaled time, so a paused timescale doesn't stretch the wait. For
    /// example, if it starts at 10.0 it stops at the first frame where initialization is done or
    /// unscaled time reaches 15.0, then reports the current IsInitialized.
    /// </summary>
    private IEnumerator BillingAwaiter(System.Action<bool> callback)
    {
      float timeoutTime = Time.unscaledTime + STORE_INIT_TIMEOUT_SECONDS;

      while (timeoutTime > Time.unscaledTime && PirateKingsShop.IsInitialized == false)
      {
        yield return null;
      }
      callback.SafeInvoke(PirateKingsShop.IsInitialized);
    }

    private void OnBackgroundClicked(Darkbackground.StrangeUguiDarkBackgrounds.BackgroundType backgroundType)
    {
      // Taps before the grace deadline are ignored. With a 2.5-second grace period, a tap 1 second
      // after Execute does nothing, and a tap at 3 seconds cancels.
      if (System.DateTime.Now < _startReactOnTouchDateTime)
      {
        return;
      }
      CanceledByUserFailed(); 
    }

    private Darkbackground.StrangeUguiDarkBackgrounds.BackgroundType ImageBackgroundTypeFromPromotionalBackgroundType(global::Assets.Scripts.Web_Service.ServerObjects.PromotionalBackgroundType promotionalBackgroundType)
    {
      // Gray and any unlisted value both map to PromoPopupBackground.
      switch (promotionalBackgroundType)
      {
        case global::Assets.Scripts.Web_Service.ServerObjects.PromotionalBackgroundType.Black:
          {
            return Darkbackground.StrangeUguiDarkBackgrounds.BackgroundType.Black;
          }
        case global::Assets.Scripts.Web_Service.ServerObjects.PromotionalBackgroundType.Gray:
          {
            return Darkbackground.StrangeUguiDarkBackgrounds.BackgroundType.PromoPopupBackground;
          }
        case global::Assets.Scripts.Web_Service.ServerObjects.PromotionalBackgroundType.Transparent:
          {
            return Darkbackground.StrangeUguiDarkBackgrounds.BackgroundType.Transparent;
          }

        default:
          return Darkbackground.StrangeUguiDarkBackgrounds.BackgroundType.PromoPopupBackground;
      }
    }
  }
}
