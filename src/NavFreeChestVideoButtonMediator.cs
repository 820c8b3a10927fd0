/// <summary>
/// Drives a wheel-screen button that offers a rewarded video in exchange for a free chest. It is
/// turned off entirely on web or when the login variables disable it. Otherwise it starts with only
/// the localized text and image, and waits for the tutorial to end before subscribing to wheel,
/// transition, menu, top-bar, island and video events. Nearly every one of those events leads to
/// UpdateVisabilityAndAvilability, which runs the GetCanShowNavigationButton checks and shows or
/// hides the view. The _sideMenuTabIsBeingShown flag, kept by side-menu state changes, is one input
/// to those checks, and OnRemove detaches every handler again.
/// </summary>
public class NavFreeChestVideoButtonMediator : strange.extensions.mediation.impl.Mediator
{
    [Inject]
    public CKMClient CkmClient { get; set; }

    [Inject]
    public NavFreeChestVideoButtonView View { get; set; }

    [Inject]
    public PirateKings.Framework.Signals.IncentiveReward.PlayIncentiveVideoSignal PlayVideoSignal { get; set; }

    [Inject]
    public PirateKings.Managers.IncentiveManager.IIncentiveManager IncentiveManager { get; set; }

    [Inject]
    public PirateKings.Framework.Signals.SideMenuOpenStartSignal SideMenuOpenStartSignal { get; set; }

    [Inject]
    public PirateKings.Framework.Signals.SideMenuClosedSignal SideMenuClosedSignal { get; set; }

    [Inject]
    public PirateKings.Framework.Signals.Gameplay.Wheel.WheelSpinStartSignal WheelSpinStartSignal { get; set; }

    [Inject]
    public PirateKings.Framework.Signals.Gameplay.Wheel.WheelSpinEndSignal WheelSpinEndSignal { get; set; }

    [Inject]
    public PirateKings.Assets.Scripts.GUI.TopWoodBar.ITopWoodBar TopWoodBar { get; set; }

    [Inject]
    public TransitionManager TransitionManager { get; set; }

    /// <summary>
    /// Mirrors the side-menu tab: true after Closed, false after TabHidden, and left alone by the
    /// other menu states. While it is false, GetCanShowNavigationButton always refuses to show the
    /// button, and OnTransitionEnd uses it as a fallback when the tab is not reported visible.
    /// </summary>
    private bool _sideMenuTabIsBeingShown;

    public NavFreeChestVideoButtonMediator()
    {
    }

    // Overrides
    public override void OnRegister()
    {
        // The login response is read directly here, so it must already be loaded when the mediator
        // registers.
        bool isNavChestEnabled = LoginResponseContainer.LoginResponse.Variables.is_wooden_chest_enabled_v277;
        if (PirateKings.Managers.Helpers.RuntimePlatformHelper.IsWeb || !isNavChestEnabled)
        {
            // Deactivating the object skips Initialize, so no handler is attached in this branch;
            // the unsubscriptions in OnRemove then remove handlers that were never added.
            gameObject.SetActive(false);
        }
        else
        {
            Initialize();
        }
    }

    // Private methods

    #region Initialize
    private void Initialize()
    {
        // Only the tutorial and language events are attached at this point. Everything else is
        // attached in OnTutorialStateChanged once the tutorial reaches Ended, so before then
        // visibility is never recomputed here.
        SubscribeToTutorialStateChanged();
        SubscribeToServerLanguageSet();
        // Applies any wooden-chest text and image that were already cached, so the button is
        // labelled even if no ServerLanguageSet event comes later.
        SetButtonFromLanguageGet();
        _sideMenuTabIsBeingShown = true;
    }

    private void SubscribeToGameplayEvents()
    {
        WheelSpinStartSignal.AddListener(OnWheelSpinStart);
        WheelSpinEndSignal.AddListener(OnWheelSpinEnd);
    }

    private void SubscribeToButtonClickEvent()
    {
        // Every Subscribe helper removes the handler before adding it. OnTutorialStateChanged can
        // run these helpers more than once, and the removal keeps each handler from being attached
        // twice.
        View.ButtonClicked -= OnButtonClicked;
        View.ButtonClicked += OnButtonClicked;
    }

    private void SubscribeToTransitionEndEvent()
    {
        TransitionManager.OnTransitionEnd -= OnTransitionEnd;
        TransitionManager.OnTransitionEnd += OnTransitionEnd;
    }

    private void SubscribeToTransitionStartEvent()
    {
        TransitionManager.OnTransitionStart -= OnTransitionStart;
        TransitionManager.OnTransitionStart += OnTransitionStart;
    }

    private void SubscribeToMainMenuEvents()
    {
        JellyTools.JellyServiceLocator.MainMenuInterface.SideMenuStateChanged -= OnSideMenuStateChanged;
        JellyTools.JellyServiceLocator.MainMenuInterface.SideMenuStateChanged += OnSideMenuStateChanged;

        SideMenuOpenStartSignal.AddListener(OnSideMenuOpened);
        SideMenuClosedSignal.AddListener(OnSideMenuClosed);
    }

    private void OnSideMenuStateChanged(PirateKings.GUI.MainMenu.MainMenuState state)
    {
        // Closed and TabHidden change the flag and recompute at once. The opened states are left
        // alone, because OnSideMenuOpened already hides the button when the menu starts to open.
        switch (state)
        {
            case PirateKings.GUI.MainMenu.MainMenuState.Closed:
                _sideMenuTabIsBeingShown = true;
                UpdateVisabilityAndAvilability();
                break;
            case PirateKings.GUI.MainMenu.MainMenuState.TabHidden:
                _sideMenuTabIsBeingShown = false;
                UpdateVisabilityAndAvilability();
                break;
            case PirateKings.GUI.MainMenu.MainMenuState.SideMenuOpened:
            case PirateKings.GUI.MainMenu.MainMenuState.MyPirateAvatarsOpened:
            case PirateKings.GUI.MainMenu.MainMenuState.SettingsOpened:
                break;
        }
    }


    private void SubscribeToOnVideoCloseEvent()
    {
        IncentiveManager.RewardedVideoClosed -= OnRewardedVideoClosed;
        IncentiveManager.RewardedVideoClosed += OnRewardedVideoClosed;
    }


    private void SubscribeToTopWoodBarViewStateChange()
    {
        TopWoodBar.ViewStateChanged -= OnTopWoodBarViewStateChanged;
        TopWoodBar.ViewStateChanged += OnTopWoodBarViewStateChanged;
    }

    private void SubscribeTopMenuOpenStateChange()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.TopMenuOpenStateChange -= OnTopMenuOpenStateChange;
        JellyTools.JellyServiceLocator.GameplayEventBus.TopMenuOpenStateChange += OnTopMenuOpenStateChange;
    }

    private void SubscribeToTutorialStateChanged()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.TutorialStateChanged -= OnTutorialStateChanged;
        JellyTools.JellyServiceLocator.GameplayEventBus.TutorialStateChanged += OnTutorialStateChanged;
    }

    private void SubscribeToMyIslandTutorialStart()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.MyIslandsTutorialStart -= OnMyIslandTutorialStart;
        JellyTools.JellyServiceLocator.GameplayEventBus.MyIslandsTutorialStart += OnMyIslandTutorialStart;
    }

    private void SubscribeToMyIslandTutorialEnd()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.MyIslandsTutorialEnd -= OnMyIslandTutorialEnd;
        JellyTools.JellyServiceLocator.GameplayEventBus.MyIslandsTutorialEnd += OnMyIslandTutorialEnd;
    }

    private void SubscibeToMyIslandFinishEnded()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.FinishIslandSequenceEnd -= OnFinishIslandSequenceEnd;
        JellyTools.JellyServiceLocator.GameplayEventBus.FinishIslandSequenceEnd += OnFinishIslandSequenceEnd;
    }

    private void SubscribeToServerLanguageSet()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.ServerLanguageSet -= OnServerLanguageSet;
        JellyTools.JellyServiceLocator.GameplayEventBus.ServerLanguageSet += OnServerLanguageSet;
    }

    private void SubscribeToOnUpdateRemaningVideosToday()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.UpdateRemaningVideosToday -= OnUpdateRemaningVideosToday;
        JellyTools.JellyServiceLocator.GameplayEventBus.UpdateRemaningVideosToday += OnUpdateRemaningVideosToday;
    }


    #endregion

    #region Events

    /// <summary>
    /// This is the gate for the full set of subscriptions. The first update passes initialUpdate,
    /// so a TopMenu that is open at that moment does not hide the button.
    /// </summary>
    private void OnTutorialStateChanged(TutorialManager.TutorialState formerState, TutorialManager.TutorialState currentState)
    {
        if (currentState == TutorialManager.TutorialState.Ended)
        {
            UpdateVisabilityAndAvilability(true);
            SubscribeToButtonClickEvent();
            SubscribeToGameplayEvents();
            SubscribeToTransitionEndEvent();
            SubscribeToTransitionStartEvent();
            SubscribeToMainMenuEvents();
            SubscribeToOnVideoCloseEvent();
            SubscribeToTopWoodBarViewStateChange();
            SubscribeTopMenuOpenStateChange();
            SubscribeToMyIslandTutorialStart();
            SubscribeToMyIslandTutorialEnd();
            SubscibeToMyIslandFinishEnded();
            SubscribeToOnUpdateRemaningVideosToday();
        }
    }

    private void OnMyIslandTutorialEnd()
    {
        UpdateVisabilityAndAvilability();
    }

    private void OnFinishIslandSequenceEnd()
    {
        UpdateVisabilityAndAvilability();
    }

    private void OnWheelSpinStart()
    {
        View.SetInteractable(false);
    }

    private void OnWheelSpinEnd(WheelSegmentEconomy economy)
    {
        View.SetInteractable(true);

        // Only Cash, Spins and Shield outcomes trigger a recheck, since the spin count used
        // against min_spins_for_wooden_chest can change here. Any other economy type re-enables
        // the view but keeps its current visibility.
        switch (economy.EconomyType)
        {
            case WheelEconomyType.Cash:
            case WheelEconomyType.Spins:
            case WheelEconomyType.Shield:
                UpdateVisabilityAndAvilability();
                break;
        }
    }

    private void OnRewardedVideoClosed(bool gotVideoCompletedCallback)
    {
        UpdateVisabilityAndAvilability();
    }

    private void OnSideMenuClosed(PirateKings.GUI.MainMenu.MainMenuState state)
    {
        // While a transition is running, the recompute is left to OnTransitionEnd, and that
        // handler only recomputes when the transition ends on the Wheel state.
        if (TransitionManager.TransitioningState != TransitionManager.TransitionState.None)
        {
            return;
        }

        UpdateVisabilityAndAvilability();
    }

    private void OnSideMenuOpened(PirateKings.GUI.MainMenu.MainMenuState state)
    {
        View.HideButton();
    }

    private void OnTransitionStart(TransitionManager.TransitionState startState, TransitionManager.TransitionState endState, float timeToEnd)
    {
        // Leaving for any screen other than the wheel hides the button as soon as the transition
        // starts. A transition into Wheel leaves it as it is until OnTransitionEnd decides.
        if (endState != TransitionManager.TransitionState.Wheel)
        {
            View.HideButton();
        }
    }

    private void OnTransitionEnd(TransitionManager.TransitionState endState)
    {
        bool navChestFromWheelSwitch = endState == TransitionManager.TransitionState.Wheel;
        // Either the main-menu tab reports itself visible or the last side-menu state was Closed;
        // if both are false the button stays as it was.
        bool shouldShow = JellyTools.JellyServiceLocator.MainMenuInterface.IsTabVisible || _sideMenuTabIsBeingShown;
        if (navChestFromWheelSwitch && shouldShow)
        {
            UpdateVisabilityAndAvilability();
        }
    }

    private void OnTopMenuOpenStateChange(bool isOpen)
    {
        UpdateVisabilityAndAvilability();
    }

    private void OnButtonClicked()
    {
        // The trigger and placement are set as properties on the shared signal instance and are
        // not passed to Dispatch, so they have to be assigned before the dispatch call.
        PlayVideoSignal.Trigger = PirateKings.Managers.Analytics.IncentiveTrigger.WheelScreen;
        PlayVideoSignal.Placement = RewardedVideoPlacementType.MainscreenRV;
        PlayVideoSignal.Dispatch();
    }

    private void OnMyIslandTutorialStart()
    {
        View.HideButton();
    }

    private void OnServerLanguageSet(Assets.Scripts.Web_Service.ServerObjects.Responses.SetLanguageResponse response)
    {
        // A missing, invalid or chest-less response only logs. The text and image already on the
        // button stay in place.
        if (response == null || !response.IsValid || response.WoodenChest == null)
        {
            JellyTools.Debugger.Log("Free Chest Menu Button set-language response failed", JellyTools.Debugger.LogLevelType.Error);
            return;
        }

        OnServerLanguageEvents(response.WoodenChest);
    }

    private void OnServerLanguageEvents(PirateKings.Assets.Scripts.Web_Service.ServerObjects.ChestClientData chestClientData)
    {
        SetDynamicText(chestClientData.NavText);
        SetDynamicImage(chestClientData.NavBackgroundImage);
    }

    private void OnUpdateRemaningVideosToday()
    {
        UpdateVisabilityAndAvilability();
    }
    
    #endregion

    #region Free chest nav button
    private void SetButtonFromLanguageGet()
    {
        // If no chest data is cached, the view falls back to its default image and text, and the
        // load is logged as a warning rather than an error.
        var chestData = JellyTools.JellyServiceLocator.LanguageManager.WoodenChestData;
        if (chestData == null)
        {
            JellyTools.Debugger.Log("Free Chest Nav Button get-language response failed", JellyTools.Debugger.LogLevelType.Warn);
            View.SetDefaultButtonImage();
            View.SetButtonDefaultText();
            return;
        }

        OnServerLanguageEvents(chestData);
    }

    private void SetDynamicImage(string imageUrl)
    {
        var coroutineService = JellyTools.JellyServiceLocator.CoroutineService;
        var fileCacheManager = JellyTools.JellyServiceLocator.FileCacheManager;

        // The sprite arrives through a callback, possibly after the view has been destroyed; the
        // IsAlive check stops the sprite from being applied to a dead view.
        PirateKings.Assets.Scripts.Utils.DynamicImage.SetDynamicImage(imageUrl, coroutineService, fileCacheManager, (sprite) =>
        {
            if (JellyTools.Extensions.MonoExtentions.IsAlive(View))
            {
                View.SetButtonImage(sprite);
            }
        });
    }

    private void SetDynamicText(string dynamicText)
    {
        View.SetButtonText(dynamicText);
    }

    private void OnTopWoodBarViewStateChanged(PirateKings.Assets.Scripts.GUI.TopWoodBar.TopWoodBarViewState topbarViewState)
    {
        // Any top-bar state other than Open triggers a recheck. Open itself is ignored here, and
        // GetCanShowNavigationButton hides the button whenever it runs while the bar is Open.
        if (topbarViewState != PirateKings.Assets.Scripts.GUI.TopWoodBar.TopWoodBarViewState.Open)
        {
            UpdateVisabilityAndAvilability();
        }
    }

    /// <summary>
    /// Shows or hides the button from the checks. When the button is shown, it also marks the
    /// session as having had a video available on the incentive manager; nothing in this method
    /// sets that mark back to false.
    /// </summary>
    private void UpdateVisabilityAndAvilability(bool initialUpdate = false)
    {
        bool shouldShow = GetCanShowNavigationButton(initialUpdate);
        SetButtonVisibillity(shouldShow);

        if (!shouldShow)
        {
            return;
        }

        IncentiveManager.WasVideoAvilableInSession = true;
    }

    /// <summary>
    /// Each check returns false as soon as it fails. In order: finish-island sequence playing,
    /// side-menu tab hidden, top layout visible, chest disabled, no video available, too many
    /// spins. Only if all of these pass does the current transition state need to be Wheel.
    /// </summary>
    private bool GetCanShowNavigationButton(bool initialUpdate)
    {
        bool isFinishIslandSequenceIsPlaying = JellySingletonHolder<FinishIslandTreasure, FinishIslandTreasure>.Instance.IsPlaying;
        if (isFinishIslandSequenceIsPlaying)
        {
            return false;
        }

        if (!_sideMenuTabIsBeingShown)
        {
            return false;
        }

        // With initialUpdate true, an open TopMenu is ignored and only an Open top wood bar counts
        // as a visible top layout.
        bool topLayoutIsVisable = TopWoodBar.ViewState == PirateKings.Assets.Scripts.GUI.TopWoodBar.TopWoodBarViewState.Open || (JellySingletonHolder<TopMenu, TopMenu>.Instance.IsOpen && !initialUpdate);
        if (topLayoutIsVisable)
        {
            return false;
        }

        var minimalSpinsAmount = LoginResponseContainer.LoginResponse.Variables.min_spins_for_wooden_chest;
        if (minimalSpinsAmount < 0)
        {
            return false; // chest is dissable
        }

        bool cooldownIsOver = IncentiveManager.IsVideosAvailable;
        bool dailyLimitNotReach = !IncentiveManager.ReachedMainscreenRVMaxCap;

        bool anyChestIsAvilable = cooldownIsOver && dailyLimitNotReach;
        if (!anyChestIsAvilable)
        {
            return false;
        }

        // Example: with min_spins_for_wooden_chest = 10, a player with 12 spins is refused, while
        // 10 or fewer passes. A negative setting has already returned false above.
        if (CkmClient.LatestPlayerImage.Spins > minimalSpinsAmount)
        {
            return false;
        }

        return TransitionManager.CurrentState == TransitionManager.TransitionState.Wheel;
    }

    private void SetButtonVisibillity(bool shouldShow)
    {
        if (shouldShow)
        {
            View.ShowButton();
        }
        else
        {
            View.HideButton();
        }
    }
    #endregion

    #region IOnRemove events

    /// <summary>
    /// Handlers that were never attached, for example because the tutorial had not ended, are
    /// removed anyway. Removing an absent delegate from a C# event changes nothing.
    /// </summary>
    public override void OnRemove()
    {
        UnsubscribeFromGameplayEvents();
        UnsubscribeFromButtonClickEvent();
        UnsubscribeFromTransitionEndEvent();
        UnsubscribeFromTransitionStartEvent();
        UnsubscribeFromMainMenuEvents();
        UnsubscribeFromVideoCloseEvent();
        UnsubscribeToShowHideTopBarSignal();
        UnsubscribeTopMenuOpenStateChange();
        UnsubscribeToTutorialStateChanged();
        UnsubscribeToMyIslandTutorialState();
        UnsubscribeToServerLanguageSet();
        UnsubscribeToOnUpdateRemaningVideosToday();

        // UnsubscribeToMyIslandTutorialState removes only the Start handler, so the End and
        // finish-island handlers are removed here.
        JellyTools.JellyServiceLocator.GameplayEventBus.MyIslandsTutorialEnd -= OnMyIslandTutorialEnd;
        JellyTools.JellyServiceLocator.GameplayEventBus.FinishIslandSequenceEnd -= OnFinishIslandSequenceEnd;
    }

    private void UnsubscribeFromGameplayEvents()
    {
        WheelSpinStartSignal.RemoveListener(OnWheelSpinStart);
        WheelSpinEndSignal.RemoveListener(OnWheelSpinEnd);
    }

    private void UnsubscribeFromButtonClickEvent()
    {
        View.ButtonClicked -= OnButtonClicked;
    }

    private void UnsubscribeFromTransitionEndEvent()
    {
        // The null guard lets removal proceed even if injection did not supply a
        // TransitionManager.
        if (TransitionManager != null)
        {
            TransitionManager.OnTransitionEnd -= OnTransitionEnd;
        }
    }

    private void UnsubscribeFromTransitionStartEvent()
    {
        if (TransitionManager != null)
        {
            TransitionManager.OnTransitionStart -= OnTransitionStart;
        }
    }

    private void UnsubscribeFromVideoCloseEvent()
    {
        IncentiveManager.RewardedVideoClosed -= OnRewardedVideoClosed;
    }

    private void UnsubscribeToShowHideTopBarSignal()
    {
        TopWoodBar.ViewStateChanged -= OnTopWoodBarViewStateChanged;
    }

    private void UnsubscribeTopMenuOpenStateChange()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.TopMenuOpenStateChange -= OnTopMenuOpenStateChange;
    }

    private void UnsubscribeToTutorialStateChanged()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.TutorialStateChanged -= OnTutorialStateChanged;
    }

    private void UnsubscribeToMyIslandTutorialState()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.MyIslandsTutorialStart -= OnMyIslandTutorialStart;
    }

    private void UnsubscribeToServerLanguageSet()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.ServerLanguageSet -= OnServerLanguageSet;
    }

    private void UnsubscribeToOnUpdateRemaningVideosToday()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.UpdateRemaningVideosToday -= OnUpdateRemaningVideosToday;
    }

    private void UnsubscribeFromMainMenuEvents()
    {
        JellyTools.JellyServiceLocator.MainMenuInterface.SideMenuStateChanged -= OnSideMenuStateChanged;

        SideMenuOpenStartSignal.RemoveListener(OnSideMenuOpened);
        SideMenuClosedSignal.RemoveListener(OnSideMenuClosed);
    }
    #endregion

}
