/*
 * Drives the main-menu free chest video button. The button is hidden on web or when the login
 * variables disable the wooden chest video; otherwise the mediator wires the button, side menu,
 * language and incentive events. Button visibility and the notification icon are both recomputed
 * from the incentive manager whenever video availability or the remaining-video count changes. A
 * click either dispatches the rewarded video signal with a Menu trigger and MainscreenRV
 * placement, or logs why it could not and defers a no-video popup. That popup waits either for the
 * side menu to close, tracked by _isSubscribedToMenuClose, or for a screen transition to end on
 * the main menu.
 */
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Assets.Scripts.Framework.DataTypes.OfferSystem;
using PirateKings.Assets.Scripts.Utils;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals;
using PirateKings.Framework.Signals.IncentiveReward;
using PirateKings.GUI;
using PirateKings.GUI.MainMenu;
using PirateKings.Managers;
using PirateKings.Managers.Analytics;
using PirateKings.Managers.Caching;
using PirateKings.Managers.Helpers;
using UnityEngine;
using strange.extensions.mediation.impl;

// ReSharper disable once CheckNamespace
public class MenuFreeChestVideoButtonMediator : Mediator
{
    #region Public Properties

    [Inject]
    public MenuFreeChestVideoButtonView View { get; set; }

    [Inject]
    public PlayIncentiveVideoSignal PlayVideoSignal { get; set; }

    [Inject]
    public IPopupManager PopupManager { get; set; }

    [Inject]
    public PirateKings.Managers.IncentiveManager.IIncentiveManager IncentiveManager { get; set; }

    [Inject]
    public IMainMenuInteractionInterface MainMenuController { get; set; }

    #endregion //Public Properties

    #region Private Properties

    /// <summary>
    /// Set when a no-video popup is owed while the transition state is already MainMenu; the next
    /// Closed state of the side menu shows the popup and clears it, and OnRemove clears it as well.
    /// </summary>
    private bool _isSubscribedToMenuClose;

    #endregion //Private Properties

    #region Public Methods

    public override void OnRegister()
    {
        // Web builds never show this button, so none of the subscriptions in Initialize are made
        // there.
        if (RuntimePlatformHelper.IsWeb)
        {
            View.SetButtonActiveState(false);
            return;
        }

        // Read once at registration, so the button keeps the state chosen here for the life of
        // this mediator.
        bool isWoodenChestVideoEnabled = LoginResponseContainer.LoginResponse.Variables.is_wooden_chest_enabled_v277;

        if (isWoodenChestVideoEnabled)
        {
            Initialize();
        }
        else
        {
            View.SetButtonActiveState(false);
        }
    }

    #endregion //Public Methods

    #region Private Methods

    /// <summary>
    /// Subscribing before applying the current state means changes that arrive afterwards still
    /// reach the button; the initial text, image and visibility come from data already held by the
    /// language manager and incentive manager.
    /// </summary>
    private void Initialize()
    {
        SubscribeToButtonClickEvent();
        SubscribeToMenu();
        SubscribeToServerLanguageSet();
        SubscribeToIncentiveEvents();

        SetButtonFromLanguageGet();
        OnUpdateRemaningVideosToday();
    }

    /// <summary>
    /// Only Closed matters: a popup deferred while on the main menu is shown now, and the flag is
    /// reset so later closes do not repeat it.
    /// </summary>
    private void OnSideMenuStateChanged(MainMenuState state)
    {
        switch (state)
        {
            case MainMenuState.Closed:
                if (_isSubscribedToMenuClose)
                {
                    PopupManager.ShowPopup(PopupNamesType.NoFreeChestVideo);
                    _isSubscribedToMenuClose = false;
                }
                break;
        }
    }

    private void OnUpdateRemaningVideosToday()
    {
        SetNotification();

        bool isVideoAvilable = IncentiveManager.IsVideosAvailable;
        // Despite its name, this local holds ReachedMainscreenRVMaxCap itself, which is why the
        // test negates it; for example available true and cap reached false shows the button,
        // while available false or cap reached true hides it.
        bool isUnderMaxCap = IncentiveManager.ReachedMainscreenRVMaxCap;

        if (isVideoAvilable && !isUnderMaxCap)
        {
            View.SetButtonActiveState(true);
        }
        else
        {
            View.SetButtonActiveState(false);
        }
    }

    void OnServerLanguageSet(Assets.Scripts.Web_Service.ServerObjects.Responses.SetLanguageResponse response)
    {
        // Any failure resets the button to the default image and text instead of keeping whatever
        // server text and image were applied before.
        if (response == null || response.IsValid == false || response.WoodenChest == null)
        {
            Debugger.Log("Free Chest Menu Button set-language response failed", Debugger.LogLevelType.Warn);
            View.SetDefaultButtonImage();
            View.SetButtonDefaultText();
            return;
        }

        OnServeLangugeEvents(response.WoodenChest);
    }

    private void SetButtonFromLanguageGet()
    {
        var woodenchestData = JellyServiceLocator.LanguageManager.WoodenChestData;

        // Unlike the set-language path, a missing cached value leaves the view untouched rather
        // than applying defaults.
        if (woodenchestData == null)
        {
            Debugger.Log("Free Chest Menu Button get-language response failed", Debugger.LogLevelType.Warn);
            return;
        }

        OnServeLangugeEvents(woodenchestData);
    }

    /// <summary>
    /// Shared by both language paths: the menu text is applied at once, while the background image
    /// arrives later through the sprite callback.
    /// </summary>
    void OnServeLangugeEvents(PirateKings.Assets.Scripts.Web_Service.ServerObjects.ChestClientData chestClientData)
    {
        SetDynamicText(chestClientData.MenuText);
        SetDynamicImage(chestClientData.MenuBackgroundImage);
    }

    private void OnPlayButtonClick()
    {
        bool isVideoAvilable = IncentiveManager.IsVideosAvailable;
        // Here the cap flag is negated when stored, so both locals are true exactly when
        // OnUpdateRemaningVideosToday would show the button.
        bool isUnderMaxCap = !IncentiveManager.ReachedMainscreenRVMaxCap;

        if (isVideoAvilable && isUnderMaxCap)
        {
            // The signal carries trigger and placement as properties, so they must be set before
            // Dispatch.
            PlayVideoSignal.Trigger = IncentiveTrigger.Menu;
            PlayVideoSignal.Placement = RewardedVideoPlacementType.MainscreenRV;
            PlayVideoSignal.Dispatch();
        }
        else
        {
            TraceLogNoVideoAvilable(isVideoAvilable, isUnderMaxCap);
            ShowNoVideoPopupWhenReady();
        }
    }

    private void TraceLogNoVideoAvilable(bool isVideoAvilable, bool isUnderMaxCap)
    {
        string log = string.Format("Video didn't play, video available: {0}, under max cap: {1}", isVideoAvilable, isUnderMaxCap);

        JellyServiceLocator.TraceLogManager.WriteEntry(log, "Main");
    }

    /// <summary>
    /// On the main menu the popup waits for the side menu to close; in any other transition state
    /// it waits for OnTransitionEnd instead.
    /// </summary>
    private void ShowNoVideoPopupWhenReady()
    {
        TransitionManager.TransitionState state = JellySingletonHolder<TransitionManager, TransitionManager>.Instance.CurrentState;

        if (state == TransitionManager.TransitionState.MainMenu)
        {
            _isSubscribedToMenuClose = true;
        }
        else
        {
            SubscribeToTransitionEndEvent();
        }
    }

    private void SubscribeToButtonClickEvent()
    {
        // Removing before adding keeps the handler registered at most once if Initialize runs
        // again; the menu, language and incentive subscriptions use the same pattern.
        View.ButtonClicked -= OnPlayButtonClick;
        View.ButtonClicked += OnPlayButtonClick;
    }

    private void SubscribeToMenu()
    {
        MainMenuController.SideMenuStateChanged -= OnSideMenuStateChanged;
        MainMenuController.SideMenuStateChanged += OnSideMenuStateChanged;
    }

    private void SubscribeToServerLanguageSet()
    {
        JellyServiceLocator.GameplayEventBus.ServerLanguageSet -= OnServerLanguageSet;
        JellyServiceLocator.GameplayEventBus.ServerLanguageSet += OnServerLanguageSet;
    }

    private void SubscribeToTransitionEndEvent()
    {
        // ShowNoFreeVideoPopup detaches itself once it has shown the popup, and OnRemove detaches
        // it if that never happened.
        JellySingletonHolder<TransitionManager, TransitionManager>.Instance.OnTransitionEnd += ShowNoFreeVideoPopup;
    }

    private void SubscribeToIncentiveEvents()
    {
        IncentiveManager.IsVideosAvailableChanged -= OnIsVideosAvailableChanged;
        IncentiveManager.IsVideosAvailableChanged += OnIsVideosAvailableChanged;

        JellyServiceLocator.GameplayEventBus.UpdateRemaningVideosToday -= OnUpdateRemaningVideosToday;
        JellyServiceLocator.GameplayEventBus.UpdateRemaningVideosToday += OnUpdateRemaningVideosToday;
    }

    private void OnIsVideosAvailableChanged(bool isAvailable)
    {
        // The passed value is ignored; availability is re-read from the manager together with the
        // cap.
        OnUpdateRemaningVideosToday();
    }

    private void ShowNoFreeVideoPopup(TransitionManager.TransitionState state)
    {
        // A transition that ends anywhere other than the main menu keeps the handler attached, so
        // the popup waits for a later return to the main menu.
        if (state != TransitionManager.TransitionState.MainMenu)
        {
            return;
        }

        PopupManager.ShowPopup(PopupNamesType.NoFreeChestVideo);
        JellySingletonHolder<TransitionManager, TransitionManager>.Instance.OnTransitionEnd -= ShowNoFreeVideoPopup;
    }

    private void SetNotification()
    {
        // Same rule as button visibility: the icon shows only while a video is available and the
        // cap is not reached.
        bool hasVideo = IncentiveManager.IsVideosAvailable && !IncentiveManager.ReachedMainscreenRVMaxCap;

        if (hasVideo)
        {
            View.ShowNotificationIcon();
        }
        else
        {
            View.HideNotificationIcon();
        }
    }

    private void SetDynamicImage(string imageUrl)
    {
        ICoroutineService coroutineService = JellyServiceLocator.CoroutineService;
        IFileCacheManager fileCacheManager = JellyServiceLocator.FileCacheManager;

        // The sprite callback may run after the view has been destroyed, so it touches the view
        // only while it is still alive.
        DynamicImage.SetDynamicImage(imageUrl, coroutineService, fileCacheManager, sprite => {
            if (View.IsAlive())
            {
                View.SetButtonImage(sprite);
            }
        });
    }

    private void SetDynamicText(string dynamicText)
    {
        View.SetButtonText(dynamicText);
    }

    public override void OnRemove()
    {
        UnsubscribeToButtonClickEvent();
        UnsubscribeToMenu();
        UnsubscribeToMenuClose();
        UnsubscribeToServerLanguageSet();
        UnsubscribeFromIncentiveEvents();

        // The transition manager singleton may already be gone during teardown, hence the null
        // check before detaching.
        if (JellySingletonHolder<TransitionManager, TransitionManager>.Instance != null)
        {
            JellySingletonHolder<TransitionManager, TransitionManager>.Instance.OnTransitionEnd -= ShowNoFreeVideoPopup;
        }
    }

    private void UnsubscribeToButtonClickEvent()
    {
        View.ButtonClicked -= OnPlayButtonClick;
    }

    private void UnsubscribeToMenuClose()
    {
        _isSubscribedToMenuClose = false;
    }

    private void UnsubscribeToMenu()
    {
        MainMenuController.SideMenuStateChanged -= OnSideMenuStateChanged;
    }

    private void UnsubscribeToServerLanguageSet()
    {
        JellyServiceLocator.GameplayEventBus.ServerLanguageSet -= OnServerLanguageSet;
    }

    private void UnsubscribeFromIncentiveEvents()
    {
        IncentiveManager.IsVideosAvailableChanged -= OnIsVideosAvailableChanged;
        JellyServiceLocator.GameplayEventBus.UpdateRemaningVideosToday -= OnUpdateRemaningVideosToday;
    }

    #endregion //Private Methods
}
