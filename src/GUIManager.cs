/*
 * Controls the game screen's legacy GUI through a singleton. It toggles menus and navigation
 * buttons and forwards cash and shield values to their displays. Message popups go through a
 * one-at-a-time queue: ShowMessagePopup runs a popup's show coroutine or queues it, and
 * ShowQueuedPopups, called when a popup closes, runs the next one or hands over to the promo
 * popups. Purchases from popups go through BuyFromPopup. OnPurchaseResponse then refreshes the
 * displays, and FinalizePurchaseProcess raises PurchaseCompletelyHandled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Framework.Services.Billing;
using PirateKings.Assets.Scripts.Framework.Signals.PremiumStore;
using PirateKings.Framework.DataTypes;
using PirateKings.GUI.Side_Menu.MessagePopups;
using PirateKings.InAppPurchase;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hub of the game screen's legacy GUI: shows and hides the side menu, the top right menu, the navigation and
/// buy-tokens buttons; keeps the cash and shields displays; opens the message popups (out of spins, out of cash,
/// simple texts, Facebook connect, invite) one at a time, queuing the rest; opens the premium store and ends the
/// purchases started from the GUI.
/// </summary>
public class GUIManager : JellySingleton<GUIManager, GUIManager>
{
    #region Serialized

    public TopBarCash TopMenuCash;
    public TopRightMenu TopRightMenu;
    public GameObject[] ShieldIcons = new GameObject[0];
    public GameObject SideMenu;
    public GameObject BuyTokensButton;
    public GameObject WheelNavButton;
    public GameObject IslandNavButton;
    public GameObject MapNavButton;
    public Transform MapNavPosition;
    public GameObject PromotionalIcon;
    public GameObject DefenseShield;
    public float DefenseShieldShowTime = 2f;
    public Text PlayerNameText;
    public GameObject FacebookConnectedIcon;
    public GameObject Paytable;

    public GUIFader BreakTheLock;
    public Popup TreasureChestPopup;
    public IslandMapPopup IslandMapPopup;
    public SimpleTextPopup SimpleTextPopup;
    public FacebookConnect FacebookConnectPopup;
    public OutOfSpinsMessagePopup OutOfSpinsPopup;
    public OutOfCashMessagePopup OutOfCashPopup;
    public SessionExpiredMessagePopup SessionExpiredPopup;

    #endregion

    /// <summary>The settings menu's credits: the popup manager's credits popup (version and player key).</summary>
    public readonly StrangePopupLink CreditsPopup = new StrangePopupLink(PopupNamesType.Credits);

    /// <summary>
    /// Raised only on a successful purchase, after the spins, cash and shields have been refreshed
    /// from the latest player image.
    /// </summary>
    public event Action OnSuccessfulIAP;

    /// <summary>Raised when a purchase started from the GUI is over, with whether it succeeded.</summary>
    public event Action<bool> PurchaseCompletelyHandled;

    /// <summary>
    /// Holds show-coroutine factories, not running coroutines. Each lambda captures its arguments,
    /// so a queued popup later shows with the values given when it was queued.
    /// </summary>
    private readonly Queue<Func<IEnumerator>> _queuedPopups = new Queue<Func<IEnumerator>>();
    /// <summary>
    /// Set when a message popup starts showing. Within this class only ShowQueuedPopups clears it,
    /// so the queue waits until that call comes.
    /// </summary>
    private bool _isMessagePopupShown;
    /// <summary>
    /// Written by OnPurchaseResponse, then read and reset by FinalizePurchaseProcess. A finalize
    /// without a response before it therefore reports false.
    /// </summary>
    private bool _lastPurchaseSucceeded;
    private string _premiumStoreOpenSource;

    public bool IsMapNavButtonHidden { get; set; }

    #region Init

    public void LoadProfileSettings()
    {
        // Reads the name from the game manager's player metadata. The Facebook icon follows the
        // current Facebook login state.
        SimplePlayer playerMetadata = GameManager.Instance.PlayerMetadata;
        if (PlayerNameText != null && playerMetadata != null)
        {
            PlayerNameText.text = playerMetadata.Name;
        }

        if (FacebookConnectedIcon != null)
        {
            FacebookConnectedIcon.SetActive(JellyServiceLocator.PirateKingsFacebook.IsLoggedIn);
        }
    }

    public void InitVisual(string playerName, Player playerState)
    {
        if (PlayerNameText != null)
        {
            PlayerNameText.text = playerName;
        }

        // Order matters: the top right menu is initialized before it is shown. The navigation
        // buttons are shown without forcing the map button, so an earlier map hiding holds.
        ShowSideMenu();
        // the top right menu's Init waits for the game manager to be initialized, as it is now
        TopRightMenu.Init();
        ShowTopRightMenu();
        ShowNavigationButtons(false);
        UpdateCash(playerState.Cash);
        // The first shield display is set without the bump animation.
        UpdateShields(playerState.Shields, false);
    }

    #endregion

    #region Displays

    public void UpdateCash(long cash)
    {
        UpdateCash(cash, false, true);
    }

    public void UpdateCash(long cash, bool animate)
    {
        UpdateCash(cash, animate, true);
    }

    /// <summary>
    /// The shorter overloads default to no animation and to playing the sound.
    /// </summary>
    public void UpdateCash(long cash, bool animate, bool playSound)
    {
        TopMenuCash.UpdateCash(cash, animate, playSound);
    }

    public void UpdateShields(int shields)
    {
        // This overload animates, unlike the one InitVisual uses.
        UpdateShields(shields, true);
    }

    public void UpdateShields(int shields, bool animate)
    {
        // Icons whose index is below the count are turned on. With 3 icons and 2 shields, icons 0
        // and 1 show and icon 2 hides. A count at or below zero hides all, and a count above the
        // icon count shows all.
        for (int i = 0; i < ShieldIcons.Length; i++)
        {
            ShieldIcons[i].SetActive(i < shields);
        }

        // Bump is called only while the menu is active and enabled.
        if (animate && TopRightMenu.isActiveAndEnabled)
        {
            TopRightMenu.Bump();
        }
    }

    public void ShowDefenseShield()
    {
        if (TopRightMenu.isActiveAndEnabled)
        {
            TopRightMenu.Shake();
        }

        if (DefenseShield != null)
        {
            // The shield shows for DefenseShieldShowTime seconds. A second call while it is shown
            // starts another timer, and the first timer still hides it when it ends.
            StartCoroutine(ShowForSeconds(DefenseShield, DefenseShieldShowTime));
        }
    }

    #endregion

    #region Menus and buttons

    public void ShowSideMenu()
    {
        SideMenu.SetActive(true);
    }

    public void HideSideMenu()
    {
        SideMenu.SetActive(false);
    }

    public void ShowTopRightMenu()
    {
        TopRightMenu.gameObject.SetActive(true);
        // Showing and hiding the top right menu is also reported to the gameplay event bus.
        JellyServiceLocator.GameplayEventBus.ReportShowTopRightMenu();
    }

    public void HideTopRightMenu()
    {
        TopRightMenu.gameObject.SetActive(false);
        JellyServiceLocator.GameplayEventBus.ReportHideTopRightMenu();
    }

    public void ShowBuyTokensButton()
    {
        BuyTokensButton.SetActive(true);
    }

    public void HideBuyTokensButton()
    {
        BuyTokensButton.SetActive(false);
    }

    /// <summary>
    /// Shows the wheel and island buttons, and the map button unless it was hidden (an island completion hides it).
    /// </summary>
    public void ShowNavigationButtons(bool showMapButton)
    {
        WheelNavButton.SetActive(true);
        IslandNavButton.SetActive(true);

        // Passing true clears the hidden flag. Passing false leaves the flag as it is, so a map
        // button hidden earlier stays hidden.
        if (showMapButton)
        {
            IsMapNavButtonHidden = false;
        }

        if (MapNavButton != null)
        {
            MapNavButton.SetActive(!IsMapNavButtonHidden);
        }
    }

    // Button handler: the island button sails to the player's island
    public void OnIslandNavButtonClick()
    {
        // Transitions run as coroutines on this object, so they stop if this object is disabled or
        // destroyed.
        StartCoroutine(TransitionManager.Instance.TransitionTo(TransitionManager.TransitionState.MyIslandView));
    }

    // Button handler: the slot button turns to the slot machine
    public void OnSlotNavButtonClick()
    {
        StartCoroutine(TransitionManager.Instance.TransitionTo(TransitionManager.TransitionState.SlotMachine));
    }

    // Button handler: the leaderboard button shows the leaderboard on the wood bar
    public void OnLeaderboardButtonClick()
    {
        JellyServiceLocator.TopWoodBar.Show(PirateKings.Assets.Scripts.GUI.TopWoodBar.TopWoodBarContentType.Leaderboard);
    }

    // Button handler: the wheel button sails back to the wheel
    public void OnWheelNavButtonClick()
    {
        StartCoroutine(TransitionManager.Instance.TransitionTo(TransitionManager.TransitionState.Wheel));
    }

    /// <summary>
    /// The map hidden flag is not touched here, so a later ShowNavigationButtons(false) restores
    /// the map button by that flag.
    /// </summary>
    public void HideNavigationButtons()
    {
        WheelNavButton.SetActive(false);
        IslandNavButton.SetActive(false);

        if (MapNavButton != null)
        {
            MapNavButton.SetActive(false);
        }
    }

    public void HidePromotionalIcon()
    {
        if (PromotionalIcon != null)
        {
            PromotionalIcon.SetActive(false);
        }
    }

    public void OpenPaytable()
    {
        if (Paytable != null)
        {
            Paytable.SetActive(true);
        }
    }

    #endregion

    #region Popups

    public void ShowSimpleTextPopup(SimpleTextPopup.MessageTextType messageType)
    {
        // By default input stays enabled and the text shows for 3 seconds.
        ShowSimpleTextPopup(messageType, false, 3f);
    }

    public void ShowSimpleTextPopup(SimpleTextPopup.MessageTextType messageType, bool disableInput, float showTime)
    {
        // Simple text popups bypass the message queue and can appear alongside a queued message
        // popup.
        StartCoroutine(SimpleTextPopup.Show(messageType, disableInput, showTime));
    }

    public void ShowTreasureChestPopup()
    {
        Debugger.Log("GUIManager: the treasure chest is locked, " + TreasureChest.Instance.Lock.DaysLeft + " days left");
        // The locked chest popup shows for 3 seconds, also outside the queue.
        StartCoroutine(TreasureChestPopup.Show(false, 3f));
    }

    public void ShowOutOfSpins(PopupTrigger trigger)
    {
        // Out of spins, out of cash, session expired and Facebook connect go through the queue, so
        // only one of them is shown at a time.
        ShowMessagePopup(() => OutOfSpinsPopup.Show(MessagePopup.PopupType.OutOfSpins, true, -1f, trigger));
    }

    public void ShowOutOfCash(PopupTrigger trigger)
    {
        ShowMessagePopup(() => OutOfCashPopup.Show(MessagePopup.PopupType.OutOfCash, true, -1f, trigger));
    }

    public void ShowSessionExpired()
    {
        ShowMessagePopup(() => SessionExpiredPopup.Show(MessagePopup.PopupType.SessionExpired, true));
    }

    public void ShowOutOfCashTheft(NewsItem theft)
    {
        // The theft popup goes through the popup manager instead of the queue.
        JellyServiceLocator.StrangePopupManager.ShowPopup(PopupNamesType.OutOfCashTheft, new OutOfCashTheftPopupData(theft));
    }

    public void ShowFacebookConnectPopup(FacebookConnect.ConnectPopupType connectPopupType, PopupTrigger trigger)
    {
        ShowMessagePopup(() => FacebookConnectPopup.Show(connectPopupType, trigger));
    }

    public void ShowAvatarEnterNamePopup()
    {
        JellyServiceLocator.StrangePopupManager.ShowPopup(PopupNamesType.AvatarEnterName);
    }

    public void InviteFriends(string source)
    {
        Debugger.Log("GUIManager: invite friends from " + source);
        // The source is only logged; the invite popup always receives the no-friends button id.
        StartCoroutine(JellySingletonHolder<InvitePopup, InvitePopup>.Instance.Show(AnalyticsManager.ExtraData.NoFriendsInviteBtn, true, PopupTrigger.None));
    }

    /// <summary>
    /// A message popup closed (or the game is up after login): shows the next queued one, else the next promo popup.
    /// </summary>
    public void ShowQueuedPopups()
    {
        // The flag is cleared first so the dequeued popup runs at once instead of being queued
        // again.
        _isMessagePopupShown = false;

        if (_queuedPopups.Count > 0)
        {
            // ShowMessagePopup sets the flag again for the popup now showing.
            ShowMessagePopup(_queuedPopups.Dequeue());
        }
        else
        {
            // An empty queue hands control to the promo popups.
            StartCoroutine(TriggerPromoPopupsQueue());
        }
    }

    /// <summary>
    /// No message popup waits: the promo popups queued at login come next, once a closing popup is gone.
    /// </summary>
    private IEnumerator TriggerPromoPopupsQueue()
    {
        // One frame passes before the promo popups start, giving the closing popup's deactivation
        // time to take effect.
        yield return null;
        JellyServiceLocator.PromoService.TriggerPopupsQueue();
    }

    private void ShowMessagePopup(Func<IEnumerator> showPopup)
    {
        // While a popup is shown, later requests line up in first-in, first-out order.
        if (_isMessagePopupShown)
        {
            _queuedPopups.Enqueue(showPopup);
            return;
        }

        _isMessagePopupShown = true;
        // The factory is invoked only here, so the popup's coroutine begins when it is actually
        // its turn.
        StartCoroutine(showPopup());
    }

    #endregion

    #region Facebook

    public void ConnectToFacebook(bool closeSideMenu, AnalyticsManager.ExtraData buttonId)
    {
        if (closeSideMenu)
        {
            // The side menu is hidden only when the caller asks for it. The login itself is left
            // to the game manager.
            HideSideMenu();
        }

        GameManager.Instance.ConnectToFacebook(buttonId);
    }

    public void LogOutFacebook()
    {
        GameManager.Instance.LogOutFacebook();
    }

    #endregion

    #region Store and purchases

    public IEnumerator ShowPremiumStore(InAppType inAppType, AnalyticsManager.ExtraData storeButtonId, string buttonUsedToOpenStore, string promoPopupExtraData)
    {
        var signalData = new ShowPremiumStoreSignalData
        {
            InAppType = inAppType,
            StoreButtonId = storeButtonId,
            PromoPopupExtraData = promoPopupExtraData
        };

        // A button name that is not exactly a member name leaves ButtonUsedToOpenStore at its
        // default value.
        PremiumStoreAnalytics.OpenStoreButton openStoreButton;
        if (TryParseOpenStoreButton(buttonUsedToOpenStore, out openStoreButton))
        {
            signalData.ButtonUsedToOpenStore = openStoreButton;
        }

        Debugger.Log(string.Format("GUIManager: open premium store {0} from {1}", inAppType, buttonUsedToOpenStore));
        // The store is opened by dispatching a gameplay signal. The method then yields a single
        // frame, so callers may run it as a coroutine.
        JellyServiceLocator.GetGameplaySignal<ShowPremiumStoreSignal, ShowPremiumStoreSignalData>().Dispatch(signalData);
        yield return null;
    }

    public void ShowSpinPremiumStore(string buttonUsedToOpenStore)
    {
        StartCoroutine(ShowPremiumStore(InAppType.Spins, AnalyticsManager.ExtraData.GUI, buttonUsedToOpenStore, string.Empty));
    }

    /// <summary>
    /// The store button of the top bar was clicked: opens the cash store, remembering where it was opened from.
    /// </summary>
    public void PremiumStoreToShowOnOpen(string source)
    {
        // The source is stored and passed as the button name for the cash store.
        _premiumStoreOpenSource = source;
        StartCoroutine(ShowPremiumStore(InAppType.Cash, AnalyticsManager.ExtraData.GUI, _premiumStoreOpenSource, string.Empty));
    }

    public void BuyOutOfSpinsItem()
    {
        // The item comes from the in-app id held by the out-of-spins popup. If no item is found,
        // the popup closes with the Error action and no purchase starts.
        PremiumItem premiumItem = JellyServiceLocator.PirateKingsShop.GetPremiumItemByInternalId(OutOfSpinsPopup._analyticsPopupData.InAppItemId);
        if (premiumItem == null)
        {
            OutOfSpinsPopup.Close(AnalyticsManager.ExtraData.Error);
            return;
        }

        AnalyticsManager.LogBuyItemInOutOfSpinsPopup(premiumItem.ID);
        BuyFromPopup(premiumItem, OutOfSpinsPopup, AnalyticsManager.ExtraData.BuySpins);
    }

    public void BuyCash()
    {
        // Without an out-of-cash product nothing happens. This purchase has no popup to close.
        PremiumItem premiumItem = OutOfCashPurchaseResponseUtil.OutOfCashProduct;
        if (premiumItem == null)
        {
            return;
        }

        BuyFromPopup(premiumItem, null, AnalyticsManager.ExtraData.BuyCash);
    }

    public void OnPurchaseResponse(PremiumItem premiumItem, BuyProductResultType result)
    {
        // Only Success counts as success. A result other than Success or Failure skips both
        // branches and is reported as a failed purchase.
        _lastPurchaseSucceeded = result == BuyProductResultType.Success;
        Debugger.Log(string.Format("GUIManager: purchase of {0} ended: {1}", premiumItem != null ? premiumItem.ID : "?", result));

        switch (result)
        {
            case BuyProductResultType.Success:
                // On success, spins, cash and shields come from the client's latest player image.
                // Cash animates and shields do not, and with no image the displays stay as they
                // were.
                Player player = JellyServiceLocator.CkmClient.LatestPlayerImage;
                if (player != null)
                {
                    GameManager.Instance.Spins = player.Spins;
                    UpdateCash(player.Cash, true);
                    UpdateShields(player.Shields, false);
                }

                if (OnSuccessfulIAP != null)
                {
                    OnSuccessfulIAP();
                }
                break;
            case BuyProductResultType.Failure:
                // Only Failure shows the purchase-failure text for 3 seconds.
                JellyServiceLocator.StrangePopupManager.ShowTextMessage(PirateKingStrings.SimpleTextPopup.PurchaseFailure, false, 3f);
                break;
        }

        // The event bus hears the outcome before FinalizePurchaseProcess resets it and raises
        // PurchaseCompletelyHandled.
        JellyServiceLocator.GameplayEventBus.ReportInAppPurchaseComplete(_lastPurchaseSucceeded);
        FinalizePurchaseProcess();
    }

    /// <summary>
    /// Ends the purchase process started from the GUI and tells the listeners how it went.
    /// </summary>
    public void FinalizePurchaseProcess()
    {
        // Read-then-reset means each outcome is delivered once; a second call reports false.
        bool success = _lastPurchaseSucceeded;
        _lastPurchaseSucceeded = false;

        if (PurchaseCompletelyHandled != null)
        {
            PurchaseCompletelyHandled(success);
        }
    }

    private void BuyFromPopup(PremiumItem premiumItem, AbstractMessagePopup popup, AnalyticsManager.ExtraData actionTaken)
    {
        // The request is marked as popup-triggered. When the promise resolves, the popup is closed
        // only on success, so after a failure it stays open. OnPurchaseResponse then runs for
        // every result.
        var request = new BuyProductRequest(premiumItem.ExternalId, premiumItem.ID, PurchaseTriggerType.Popup);
        JellyServiceLocator.PirateKingsShop.BuyProduct(request).Then(result =>
        {
            if (popup != null && result == BuyProductResultType.Success)
            {
                popup.Close(actionTaken);
            }

            OnPurchaseResponse(premiumItem, result);
        });
    }

    private static bool TryParseOpenStoreButton(string buttonName, out PremiumStoreAnalytics.OpenStoreButton openStoreButton)
    {
        openStoreButton = default(PremiumStoreAnalytics.OpenStoreButton);
        // Enum.IsDefined with a string matches member names exactly and case-sensitively. Checking
        // it first keeps Enum.Parse from throwing on unknown names.
        if (string.IsNullOrEmpty(buttonName) || !Enum.IsDefined(typeof(PremiumStoreAnalytics.OpenStoreButton), buttonName))
        {
            return false;
        }

        openStoreButton = (PremiumStoreAnalytics.OpenStoreButton)Enum.Parse(typeof(PremiumStoreAnalytics.OpenStoreButton), buttonName);
        return true;
    }

    #endregion

    private IEnumerator ShowForSeconds(GameObject target, float seconds)
    {
        // Activates the target for the given seconds, then deactivates it, even if something else
        // activated it meanwhile.
        target.SetActive(true);
        yield return new WaitForSeconds(seconds);
        target.SetActive(false);
    }
}
