/*
 * Runs the main game session once login has succeeded. Init checks for a stored login response and
 * starts the Initialize coroutine, which copies player state from that response, wires analytics,
 * server-client and wheel events, builds the player island and shop, and shows the mid-load screen
 * once the island reports ready. After that, a once-a-second timer counts down to the next free
 * spin and grants spins locally, and a self-repeating Invoke re-arms the Cash King refresh. Pause
 * and resume drive analytics sessions or a relogin, and news from NewsManager becomes live attack,
 * steal and defend effects. Out-of-sync, relogin and Facebook connect all go back to the scene at
 * build index 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Web_Service;
using Fabric.Crashlytics;
using JellyTools;
using JellyTools.Extensions;
using JellyTools.Logs;
using PirateKings;
using PirateKings.Assets.Scripts;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.CloudAnalytics.EventTypes;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.DataTypes.MiniGames.PickUntilFail;
using PirateKings.Framework.Helpers;
using PirateKings.Framework.Signals.Attribution;
using PirateKings.Game.Gameplay;
using PirateKings.Managers.Analytics;
using PirateKings.Managers.IncentiveManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;
using PirateKings.AnalyticsSenders;

public class GameManager : JellySingleton<GameManager, GameManager>
{
    public const float APPSFLYER_LOGIN_PROCESSING_TIMEOUT_SECONDS = 5f;

    /// <summary>
    /// Events can only be raised inside this class, and the only raise is in UpdateTimeToSpinClaim,
    /// after spins are granted locally.
    /// </summary>
    public event Action<int> SpinsChanged;

    public readonly ParticleSystem.Particle[] EmptyParticles = new ParticleSystem.Particle[0];

    public SimplePlayer PlayerMetadata;
    /// <summary>
    /// Wall-clock time of the next free spin, with milliseconds removed. It is set by
    /// UpdateNextSpinClaimTime and moved forward by NextSpinSeconds for each spin granted.
    /// </summary>
    private DateTime _nextSpinReceiveTime;

    [HideInInspector]
    public int Shields;

    [HideInInspector]
    public int _spins;
    [HideInInspector]
    public int Cash;

    private DateTime _pauseTime;
    /// <summary>
    /// On resume, a pause of at least this many minutes triggers Relogin instead of a new analytics
    /// session.
    /// </summary>
    public float MinPauseMinutesReconnect;
    
    public bool CanUseCheat;
    public float CashKingRefreshTimeSeconds;

    /// <summary>
    /// Cleared just before the player island is built and set by its completion callback.
    /// WaitForIslandReady polls it every frame.
    /// </summary>
    private bool _playerIslandIsReady;

    /// <summary>
    /// Becomes true partway through Initialize, before its first yield. OnApplicationPause does
    /// nothing until then.
    /// </summary>
    public bool IsInit { get; private set; }
    /// <summary>
    /// Time left until the next free spin, rounded up to whole seconds and refreshed every second
    /// by UpdateTimeToSpinClaim.
    /// </summary>
    public TimeSpan NextSpinTime { get; set; }

    public string InviteSpinBonus { get; private set; }

    public string InviteSpinBonusFormatted { get; private set; }

    /// <summary>
    /// Records whether the current steal was resumed after a disconnection. BeginStealSequence
    /// writes it.
    /// </summary>
    public bool StealForcedAfterDisconnection;

    /// <summary>
    /// A plain wrapper over _spins. Setting it raises nothing, so SpinsChanged and the spin bar
    /// must be updated separately.
    /// </summary>
    public int Spins
    {
        get { return _spins; }
        set { _spins = value; }
    }
    
    #region Initialization

    /// <summary>
    /// Without a login response nothing can be built, so Init returns to scene index 1.
    /// StartCoroutine runs Initialize synchronously up to its first yield, so player prefs must be
    /// loaded before that call, and the cheat flag is set only after that first part has run.
    /// </summary>
    public override void Init()
    {
        if (LoginResponseContainer.LoginResponse == null)
        {
            Application.LoadLevel(1);
            return;
        }

        SaveManager.LoadPlayerPrefs();

        StartCoroutine(Initialize(LoginResponseContainer.LoginResponse));

        if (Application.isEditor || JellyServiceLocator.GameConfig.IsDevelopment)
        {
            CanUseCheat = true;
        }

        FBExtention.SetFastSwitch(false);

        // News that arrived before this point is processed at once. Removing the handler before
        // adding it keeps exactly one subscription even if Init runs again.
        if (NewsManager.Instance.IsInit)
        {
            ProcessNewsCallback();
        }
        NewsManager.Instance.Initialized -= ProcessNewsCallback;
        NewsManager.Instance.Initialized += ProcessNewsCallback;
    }

    private IEnumerator Initialize(LoginResponse loginResponse)
    {
        Crashlytics.SetUserIdentifier(loginResponse.Key);
        Crashlytics.SetUserName(loginResponse.PlayerMetaData.Name);
        LoginTimeAnalyticsStampper.StampLoadingTime();
        
        JellyServiceLocator.PirateKingsFacebook.SetFriendsScores(JellyServiceLocator.FriendsManager.Friends.ToArray());
        
        PlayerMetadata = loginResponse.PlayerMetaData;
        Shields = loginResponse.PlayerState.Shields;
        Spins = loginResponse.PlayerState.Spins;
        // "N0" gives a whole number with group separators, e.g. 1500 becomes "1,500" (separator
        // depends on culture) and the formatted text "+1,500".
        InviteSpinBonus = loginResponse.Variables.invite_spins_amount_bonus.ToString("N0");
        InviteSpinBonusFormatted = string.Format("+{0}", InviteSpinBonus);
        CompletedIslandsDataManager.Init(loginResponse.CompletedIslandEconomies, loginResponse.CompletedIslandsROIDays, loginResponse.CompletedIslandsData, loginResponse.CurrentBucketCashAmount);
                
        // Set before the first yield, so a pause event during the later frames is already handled.
        IsInit = true;
        AtlasManager.Instance.Initialize();
        GUIManager.Instance.LoadProfileSettings();
        Wheel.Instance.OnFinishSpin += OnFinishSpin;

        SetLanguage();

        // The JDP sender joins the list only when its feature flag is on. The SQS sender is always
        // added, initialised with the tracking URL from the dynamic parameters.
        List<IAnalyticsSender> analyticsSender = new List<IAnalyticsSender>();
        if (loginResponse.Variables.jdp_featureflag)
        {
            IAnalyticsSender analitycsSender = JellyServiceLocator.GetBootstrappedService<IAnalyticsSender>(AnalyticsSenderType.Jdp);
            analyticsSender.Add(analitycsSender);
        }

        string sqsAnalyticsUrl = loginResponse.GetDynamicParameterByName(DynamicParameterStrings.SQS_TRACKING_URL);
        IAnalyticsSender sqsSender = JellyServiceLocator.GetBootstrappedService<IAnalyticsSender>(AnalyticsSenderType.Sqs);
        sqsSender.Init(sqsAnalyticsUrl);
        analyticsSender.Add(sqsSender);
        
        AnalyticsManager.Init(loginResponse, analyticsSender);
        DoPlayerAttribution();
        NewsManager.Instance.ProcessNews(loginResponse.News, false);

        AnalyticsManager.LogSession();
        
        // Yielding spreads the setup over several frames. Tutorial setup waits until the frame
        // after analytics is ready.
        yield return null;

        TutorialManager.Instance.Initialize();
        
        yield return null;

        CkmClient.OnCompleteConnectionFailure += OnCompleteConnectionFailure;
        CkmClient.OnServerResponse += OnServerResponse;
        CkmClient.OnOutOfSync += OutOfSync;

        Wheel.Instance.AdjustToIsland(loginResponse.Island, JellyServiceLocator.WheelBetsController.CurrentWheelBetMultiplier, true);
        Wheel.Instance.SpinBar.Initialize(loginResponse);

        // Reset before the island is built so the wait below tracks this island's callback. If
        // that callback fires synchronously, the flag is already true when the wait begins.
        _playerIslandIsReady = false;
        IslandManager.Instance.InitializePlayerIsland(loginResponse.Island, () => { _playerIslandIsReady = true; });
        IslandManager.Instance.UpdateShopPrices(loginResponse.IslandShopPrice);
        UpdateNextSpinClaimTime(loginResponse.NextSpinClaimSeconds);
        RegisterCKRefresh();
        AttackMenu.Instance.UpdateFriendsList(JellyServiceLocator.FriendsManager.Friends.ToArray(), true);
        GUIManager.Instance.InitVisual(loginResponse.PlayerMetaData.Name, loginResponse.PlayerState);
        // The shop update runs to completion before notifications read PlayerIsland.CurrentLevel.
        yield return StartCoroutine(JellyServiceLocator.IslandShop.UpdateShop(loginResponse.Island));
        IslandCashCollector.Instance.UpdateNotifications(IslandManager.Instance.PlayerIsland.CurrentLevel);

        // The spin bar is initialised a second time, after the shop update, but only if a SpinBar
        // instance exists at this point.
        if (SpinBar.Instance != null)
        {
            Wheel.Instance.SpinBar.Initialize(loginResponse);
        }

        if (loginResponse.Variables.powerups_enabled)
        {
            AnalyticsManager.SetPowerupsFeatureFlag(loginResponse.Variables.powerups_enabled);
            TraceLogPowerupsOnLogIn();
        }

        if (loginResponse.IsConnectedToFacebook)
        {
            AchievementManager.OnFBConnect();
        }

        // Waits for decals to load. Their callback starts a separate wait for the island, so the
        // steps below run without waiting for the mid-load screen or queued popups.
        yield return StartCoroutine(ExternalDecalManager.LoadDecals(() => StartWaitForIslandReadyCoroutine()));

        JellyServiceLocator.UserTrackingManager.ReportAppOpen();
        JellyServiceLocator.GameplayEventBus.ReportLoggedIn(loginResponse);
        JellyServiceLocator.CloudAnalytics.SendEvent(new GameLoadedEvent());
        StartLoginMiniGame(loginResponse);
        StartCoroutine(JellyServiceLocator.ResourceManager.LoadAllIslands());
        // Runs last, after every system it hands off to has been set up.
        ResumeStoredAttackOrSteal(loginResponse.StoredAttackOrSteal);
    }

    // An attack or steal spin not spent before a disconnection: the game goes on with it
    private void ResumeStoredAttackOrSteal(SpinWheelResponse stored)
    {
        if (stored == null)
        {
            return;
        }

        // The stored Result indexes Wheel.Instance.Segments. That segment's economy type picks
        // attack or steal, and any other type is ignored.
        WheelEconomyType economyType = Wheel.Instance.Segments[stored.Result].EconomyType;
        if (economyType == WheelEconomyType.Attack)
        {
            AttackManager.Instance.StartAttackSequence(stored, true);
        }
        else if (economyType == WheelEconomyType.Steal)
        {
            BeginStealSequence(true);
        }
    }

    // the mini game the login answer offers: the pick-until-fail game, or the three chests a purchase earned
    private void StartLoginMiniGame(LoginResponse loginResponse)
    {
        MiniGameNameType miniGame = MiniGamesHelper.GetMiniGameToPlay(loginResponse);
        if (miniGame == MiniGameNameType.None)
        {
            return;
        }
        MiniGamesHelper.PrintMiniGameData(miniGame, loginResponse);
        // The cast gives both branches of the conditional a common type, StartMiniGameRequest.
        JellyServiceLocator.MiniGameManager.StartMiniGame(miniGame == MiniGameNameType.PickUntilFail
            ? (StartMiniGameRequest)new StartPickUntilFailRequest(new MiniGamePickUntilFailData(loginResponse.MgpufData.MgpufInfo))
            : new StartMGAP3ChestsRequest());
    }

    /// <summary>
    /// A steal result restarts the Cash King refresh delay from zero.
    /// </summary>
    public void OnReceivedSpinResult(WheelSegmentEconomy resultEconomy)
    {
        if (resultEconomy.EconomyType == WheelEconomyType.Steal)
        {
            RegisterCKRefresh();
        }
    }

    private void DoPlayerAttribution()
    {
        SendAttributionDataSignal attributionDataSignal = JellyServiceLocator.PreloginContext.GetInstance<SendAttributionDataSignal>();
        attributionDataSignal.Dispatch();
    }

    /// <summary>
    /// Once the promise resolves, the header entry is always written. Then one entry is written per
    /// active powerup of a listed type; other types and a null or empty list add nothing.
    /// </summary>
    private void TraceLogPowerupsOnLogIn()
    {
        JellyServiceLocator.PowerupManager.GetActivePowerupsAsList().Then
            (powerups =>
        {
            JellyServiceLocator.TraceLogManager.WriteEntry("Active powerups: ", "Main");

            if (powerups == null || powerups.Count == 0)
            {
                return;
            }
            foreach (var powerup in powerups)
            {
                switch (powerup.Type)
                {
                    case PowerupType.CashMultiplier:
                        JellyServiceLocator.TraceLogManager.WriteEntry("[Cash Multiplier]", "Main");
                        break;
                    case PowerupType.SpinRegeneration:
                        JellyServiceLocator.TraceLogManager.WriteEntry("[Spin Regeneration]", "Main");
                        break;
                    case PowerupType.DoubleHit:
                        JellyServiceLocator.TraceLogManager.WriteEntry("[DoubleHit]", "Main");
                        break;
                    case PowerupType.MinersSpeed:
                        JellyServiceLocator.TraceLogManager.WriteEntry("[Miners Speed]", "Main");
                        break;
                    case PowerupType.SpinCap:
                        JellyServiceLocator.TraceLogManager.WriteEntry("[Spin Cap]", "Main");
                        break;
                }
            }
        });
    }
    
    private void StartWaitForIslandReadyCoroutine()
    {
        StartCoroutine(
            WaitForIslandReady(() =>
            {
                FindObjectOfType<GameMidLoad>().Show();
                GUIManager.Instance.ShowQueuedPopups();
            }));
    }

    /// <summary>
    /// Checks the flag once per frame and calls the callback through SafeInvoke once it is true.
    /// </summary>
    private IEnumerator WaitForIslandReady(System.Action callback)
    {
        while (!_playerIslandIsReady)
        {
            yield return null;
        }
        callback.SafeInvoke();
    }

    #endregion

    /// <summary>
    /// The first-time flag is read, passed to the language manager and then cleared, so later
    /// logins pass false.
    /// </summary>
    private static void SetLanguage()
    {
        bool isFeatureflagActive = LoginResponseContainer.LoginResponse.Variables.localization_enabled;
        bool isFirstTine = SaveManager.FirstTimeServerLanguage;
        JellyServiceLocator.LanguageManager.SetDeviceLanguageByFeatureFlag(isFeatureflagActive, isFirstTine);
        LanguageAtLoginTracelog();
        SaveManager.FirstTimeServerLanguage = false;
    }

    private static void LanguageAtLoginTracelog()
    {
        string languageTraceLog = string.Format("Language switched to: {0}", SaveManager.SavedLanguage);
        JellyServiceLocator.TraceLogManager.WriteEntry(languageTraceLog, "Main");
    }

    private void OutOfSync()
    {
        Application.LoadLevel(1);
    }

    /// <summary>
    /// The !this check uses Unity's destroyed-object test, so a destroyed GameManager ignores
    /// responses. Responses with zero or negative seconds neither move the spin timer nor store
    /// player and island images.
    /// </summary>
    private void OnServerResponse(BaseServerResponse baseServerResponse)
    {
        if (!this || !gameObject || baseServerResponse.NextSpinClaimSeconds <= 0) { return; }

        UpdateNextSpinClaimTime(baseServerResponse.NextSpinClaimSeconds);
        StorePlayerAndIslandImageToPlayerPrefs(baseServerResponse);
    }

    private void StorePlayerAndIslandImageToPlayerPrefs(BaseServerResponse baseServerResponse)
    {
        SaveManager.StorePlayerImage(baseServerResponse.PlayerState);
        if (baseServerResponse.Island != null)
        {
            SaveManager.StorePlayerIslandImage(baseServerResponse.Island);
        }
    }

    private void OnFinishSpin(WheelSegmentEconomy resultEconomy)
    {
        // Reads the client's latest player image, which UpdateTimeToSpinClaim also keeps in step
        // with local spin grants.
        if (CkmClient.LatestPlayerImage.Spins == 0)
            AnalyticsManager.LogSimpleEvent(AnalyticsManager.SimpleEventType.Out_Of_Spins, false);
    }

    /// <summary>
    /// Cancelling before invoking keeps a single pending call. RefreshCashKing calls this again, so
    /// the call repeats every CashKingRefreshTimeSeconds.
    /// </summary>
    private void RegisterCKRefresh()
    {
        CancelInvoke("RefreshCashKing");
        Invoke("RefreshCashKing", CashKingRefreshTimeSeconds);
    }

    private void RefreshCashKing()
    {
        RegisterCKRefresh();
        if (TransitionManager.Instance.CurrentState == TransitionManager.TransitionState.Steal)
            return;
    }

    public void LogOutFacebook()
    {
        InvitePopup.Instance.ClearFriendsListItems();
        JellyServiceLocator.PirateKingsFacebook.Logout(OnFacebookLogout);
    }

    /// <summary>
    /// A failed logout is only logged. On success the session is ended and the disconnected state
    /// saved, and scene 1 is loaded only when the main scene is the one currently loaded.
    /// </summary>
    private void OnFacebookLogout(bool success)
    {
        if (!success)
        {
            Debugger.Log("Fail to logout from facebook", Debugger.LogLevelType.Error);
            return;
        }

        AnalyticsManager.LogEndSession();
        SaveManager.IsConnectedToFacebook = false;
        SaveManager.SaveFacebookLoginState();
        JellyServiceLocator.TraceLogManager.WriteEntry("Facebook logout success", "Main");

        bool isMainSceneCurrentlyLoaded = PirateKingsSceneIndexes.IsMainSceneCurrentlyLoaded();
        
        if (isMainSceneCurrentlyLoaded)
        {
            LoadingIcon.Instance.Show();
            JellyServiceLocator.PirateAvatarsInventory.CancelUnfinishedAssetRequests();
            SceneManager.LoadScene(1);
        }
    }

    private void OnCompleteConnectionFailure()
    {
        // Same destroyed-object guard as OnServerResponse, since the client can still raise this
        // event after this object is gone.
        if (!this || !gameObject) { return; }
        
        JellyServiceLocator.TraceLogManager.WriteEntry("Complete connection failure to game server.", "Main");
        StartCoroutine(GUIManager.Instance.SimpleTextPopup.Show(SimpleTextPopup.MessageTextType.ConnectionFailure, false, 4f));
    }

    /// <summary>
    /// The flag is stored before the transition starts, so code run by the steal transition can
    /// read it.
    /// </summary>
    public void BeginStealSequence(bool forcedAfterDisconnection)
    {
        StealForcedAfterDisconnection = forcedAfterDisconnection;
        JellyServiceLocator.TraceLogManager.WriteEntry("Starting steal (after disconnect?    " + forcedAfterDisconnection + ")", "Main");
        StartCoroutine(TransitionManager.Instance.TransitionTo(TransitionManager.TransitionState.Steal, TransitionManager.TransitionTrigger.None, IslandManager.Instance.OnReachedSteal));
    }
    
    public void ConnectToFacebook(AnalyticsManager.ExtraData buttonId)
    {
        AnalyticsManager.LogFbConnectEvent(AnalyticsManager.ComplexEventType.FB_Connect_Button_Clicked, buttonId);
        LoadingIcon.Instance.Show();
        JellyServiceLocator.PirateAvatarsInventory.CancelUnfinishedAssetRequests();
        DarkBackgrounds.Instance.Show(DarkBackgrounds.BackgroundType.PopupBackground);

        // Regular and Facebook connection are stored as separate flags. The regular flag is
        // cleared before Facebook is marked and scene 1 is reloaded.
        if (SaveManager.IsConnectedRegular)
        {
            SaveManager.IsConnectedRegular = false;
        }

        SaveManager.IsConnectedToFacebook = true;
        Application.LoadLevel(1);
    }

    void OnFacebookLogin()
    {
        Application.LoadLevel(1);
    }

    public void Relogin()
    {
        Application.LoadLevel(1);
    }

    void Update()
    {          
    }

    /// <summary>
    /// Pause stamps the time and ends the analytics session unless an incentive video is playing.
    /// On resume, for example with MinPauseMinutesReconnect at 5, a 3-minute pause starts a new
    /// session and a 6-minute pause calls Relogin. GameCenterManager.CheckForRelogin runs on every
    /// resume.
    /// </summary>
    void OnApplicationPause(bool didPause)
    {
        if (!IsInit)
            return;

        GC.Collect();

        IronsourceJellyProxy.ReportAppPause(didPause);
        IIncentiveManager incentiveManager = JellyServiceLocator.IncentiveManager;
        if (didPause)
        {
            _pauseTime = DateTime.Now;

            if (!incentiveManager.IsPlayingVideo)
            {
                JellyLog.Log("Game Was paused, logging end session", LogLevelType.Log);
                AnalyticsManager.LogEndSession();
            }
        }
        else
        {
            TimeSpan timeSpan = DateTime.Now - _pauseTime;

            GameCenterManager.CheckForRelogin();

            if (timeSpan.TotalMinutes >= MinPauseMinutesReconnect)
            {
                Relogin();
            }
            else if (!incentiveManager.IsPlayingVideo)
            {
                JellyLog.Log("Game Was unpaused, logging start session", LogLevelType.Log);
                AnalyticsManager.LogSession();
            }
        }
    }

    void OnApplicationQuit()
    {
    }

    /// <summary>
    /// The target drops its millisecond part, e.g. 12:00:00.750 plus 90 s gives 12:01:30.000. The
    /// repeating tick restarts at once and then runs every second.
    /// </summary>
    public void UpdateNextSpinClaimTime(int nextSpinClaimSeconds)
    {
        _nextSpinReceiveTime = DateTime.Now.AddSeconds(nextSpinClaimSeconds);
        _nextSpinReceiveTime = _nextSpinReceiveTime.AddMilliseconds(-_nextSpinReceiveTime.Millisecond);
        CancelInvoke("UpdateTimeToSpinClaim");
        InvokeRepeating("UpdateTimeToSpinClaim", 0f, 1f);
    }

    /// <summary>
    /// Both times drop milliseconds so the difference is counted in whole seconds. Any millisecond
    /// part left over is rounded up, e.g. 4.300 s becomes 5 s.
    /// </summary>
    void UpdateTimeToSpinClaim()
    {
        var now = DateTime.Now;
        now = now.AddMilliseconds(-now.Millisecond);
        var nextSpinTime = _nextSpinReceiveTime - now;
        if (nextSpinTime.Milliseconds > 0)
        {
            nextSpinTime = nextSpinTime.Add(new TimeSpan(0, 0, 0, 1, -nextSpinTime.Milliseconds));
        }

        // Each pass grants ExtraSpinsAmount if Spins is below MaxSpins and moves the target on by
        // NextSpinSeconds. Several missed intervals, such as after a long pause, are granted in
        // one tick. Without a SpinBar the loop stops and NextSpinTime stays negative.
        while (nextSpinTime.TotalSeconds < 0)
        {
            // update the next spins
            if (SpinBar.Instance != null)
            {
                if (Spins < SpinBar.Instance.MaxSpins)
                {
                    Spins += SpinBar.Instance.ExtraSpinsAmount;
                }

                // Copies the local count into the client's player image so readers such as
                // OnFinishSpin see the granted spins.
                CkmClient.LatestPlayerImage.Spins = Spins;
                SpinBar.Instance.UpdateSpinsBarVisual(Spins, true);
                if (SpinsChanged != null)
                    SpinsChanged(Spins);
                
                _nextSpinReceiveTime = _nextSpinReceiveTime.AddSeconds(SpinBar.Instance.NextSpinSeconds);
                nextSpinTime = _nextSpinReceiveTime - now;
            }
            else
            {
                break;
            }
        }

        NextSpinTime = nextSpinTime;
    }

    /// <summary>
    /// Lets code without its own MonoBehaviour run and stop coroutines on this object.
    /// </summary>
    public Coroutine StartCoroutineHelper(IEnumerator coroutine)
    {
        return StartCoroutine(coroutine);
    }

    public void StopCoroutineHelper(Coroutine coroutine)
    {
        StopCoroutine(coroutine);
    }

    #region GameManager - News Management

    private void OnProcessNewsCallback(INewsItem[] newsItems, int newNewsCount, bool receivedWhilePlaying, double secondsSinceLastReadNews)
    {
        // Walks the array from the last item to the first.
        for (int i = newsItems.Length; i-- > 0; )
        {
            ProcessSingleNewsItem(newsItems[i], receivedWhilePlaying);
        }

        TraceLogProcessedNews(newsItems, receivedWhilePlaying, secondsSinceLastReadNews);
    }

    private void ProcessNewsCallback()
    {
        OnProcessNewsCallback(NewsManager.Instance.SortedNews, NewsManager.Instance.AmountUnread, NewsManager.Instance.ReceivedWhilePlaying, NewsManager.Instance.TimeSinceLastRead);
    }

    private void TraceLogProcessedNews(INewsItem[] newsItems, bool receivedWhilePlaying, double secondsSinceLastReadNews)
    {
        string traceBuilder = "News:";
        foreach (var newsItem in newsItems)
        {
            // An item counts as unread if it arrived while playing, or if the last read was longer
            // ago than the item's age. For example, last read 600 s ago and item 120 s old gives
            // Unread.
            bool isNewsConsideredUnread = receivedWhilePlaying || secondsSinceLastReadNews > newsItem.SecondsAgo;
            string readState = "\n\t[" + (isNewsConsideredUnread ? "Unread" : "Read") + "] ";
            traceBuilder += readState + (newsItem == null ? "<null>" : newsItem.ToString());
        }

        JellyServiceLocator.TraceLogManager.WriteEntry(traceBuilder, "Main");
    }

    private void ProcessLiveAttackNews(SimplePlayer attacker, AttackNewsData attackData)
    {
        // A shield hit lowers the local shield count. Damaged or destroyed items are redrawn at
        // the stage found in the latest island image. Without that image only the redraw is
        // skipped; the popup, animation and shake still play.
        switch (attackData.Result)
        {
            case AttackResult.Shield:
                AudioManager.Instance.PlayFX(AudioManager.SoundFXType.AttackShieldCrack);
                Shields--;
                GUIManager.Instance.UpdateShields(Shields, false);
                break;
            case AttackResult.DamagedItem:
            case AttackResult.DestroyedItem:
                if (CkmClient.LatestPlayerIslandImage == null)
                {
                    JellyLog.Log("Received attack news with no island image!", LogLevelType.Error);
                    break;
                }

                AudioManager.Instance.PlayFX(AudioManager.SoundFXType.AttackBoom);

                if (JellyServiceLocator.IslandShop.IsOpen)
                {
                    JellyServiceLocator.IslandShop.WaitSlideClose();
                }

                var nextStage = CkmClient.LatestPlayerIslandImage[attackData.AttackedItem];
                Island island = IslandManager.Instance.PlayerIsland;
                Vector3 newItemPosition = island.GetItemPosition(attackData.AttackedItem, nextStage.Level);
                island[attackData.AttackedItem].SetItem(nextStage,
                                                        Island.IslandType.MyIsland,
                                                        newItemPosition,
                                                        true);
                break;
        }

        AttackedByActionPopupData attackedByActionPopupData = new AttackedByActionPopupData(attackData, attacker) {AutoHideTimeout = 4};
        JellyServiceLocator.ActionPopupManager.Show(attackedByActionPopupData);       
        IslandManager.Instance.PlayerIsland.PlayAttackAnimation(attackData.Result, Vector3.zero, attackData.AttackedItem);
        CameraShake.Instance.Shake(0.1f, 0.008f);

        AttackedWhileOnlineTracelog(attacker, attackData);
    }

    private void AttackedWhileOnlineTracelog(SimplePlayer attacker, AttackNewsData attackData)
    {
        bool isFriendOfTheAttacker = JellyServiceLocator.FriendsManager.Friends.Contains(attacker);

        string traceBuilder = string.Format("Attacked While Online, By: {0}, is friend: {1} , Type: {2}, Item: {3}",
                                        attacker.Name,
                                        isFriendOfTheAttacker,
                                        attackData.Type,
                                        attackData.AttackedItem);

        JellyServiceLocator.TraceLogManager.WriteEntry(traceBuilder, "Main");
    }

    /// <summary>
    /// The cash display updates only when no attack or steal transition is running.
    /// </summary>
    private void ProcessLiveStealNews(SimplePlayer thief, StealNewsData stealData)
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WheelWinSteal);

        BaseActionPopupData stolenByActionPopupData = new BaseActionPopupData( ActionQueueType.StolenBy, null, thief, stealData.StolenAmount);
        JellyServiceLocator.ActionPopupManager.Show(stolenByActionPopupData);
        bool isOperationInProgress = TransitionManager.Instance.CurrentState == TransitionManager.TransitionState.Attack || TransitionManager.Instance.CurrentState == TransitionManager.TransitionState.Steal;
        if (!isOperationInProgress) 
        {
            GUIManager.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash);
        }
    }

    private void ProcessSingleLiveNewsItem(INewsItem newsItem)
    {
        switch (newsItem.Type)
        {
            case NewsType.Attack:
                ProcessLiveAttackNews(newsItem.ByWhom, newsItem.AttackData);
                break;
            case NewsType.Steal:
                ProcessLiveStealNews(newsItem.ByWhom, newsItem.StealData);
                break;
        }
    }

    /// <summary>
    /// Live effects play only for news received while playing. Defend news counts toward
    /// achievements whenever it is processed.
    /// </summary>
    private void ProcessSingleNewsItem(INewsItem newsItem, bool receivedWhilePlaying)
    {
        if (receivedWhilePlaying)
        {
            ProcessSingleLiveNewsItem(newsItem);
        }

        switch (newsItem.Type)
        {
            case NewsType.Defend:
                AchievementManager.OnDefend();
                break;
        }
    }

    #endregion
    /// <summary>
    /// Resolved through the service locator on every access.
    /// </summary>
    CKMClient CkmClient
    {
        get { return JellyServiceLocator.CkmClient; }
    }
}
