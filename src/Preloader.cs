/*
 * Drives the game's loading scene from launch to the main scenes. Start fetches prelogin data
 * through a coroutine and hands it to BeginLoad, which sets up analytics, logging, Facebook, Game
 * Center, trace logs and language, then StartGame chooses a Facebook login or goes straight to
 * ContinueLoading based on the saved login state. ContinueLoading waits for Game Center (bounded
 * by GameCenterTimeout) and a push registration id, then ConnectToPirateKingsServer sends the
 * login request whose reply reaches OnServerLoginComplete. That handler stores the response in
 * LoginResponseContainer and starts several loads as observables, advancing the bar as each one
 * completes; once all finish, LoadGameLevel loads scenes 3, 4 and 5 and then scene 2. Static
 * fields keep their values across the scene 1 reload used for the higher-login case, and failures
 * end in Facebook, update or retry popups.
 */
using UnityEngine;
using System.Collections;
using System;
using JellyTools;
using JellyTools.Extensions;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using PirateKings.Framework;
using PirateKings.Managers.Network;
using PirateKings.Game.MyPirateAvatar.Config;
using PirateKings.Managers.Helpers;
using PirateKings.Managers.Caching;
using JellyTools.Logs;
using PirateKings.Assets.Scripts.Popup;
using PirateKings.Managers.Analytics;
using PirateKings.CloudAnalytics;
using PirateKings.CloudAnalytics.EventTypes;
using JellyTools.Facebook.DataTypes.SdkCallResults;
using UI.Lobby;
using UniRx;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Facebook;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects;
using Assets.Scripts.Web_Service.ServerObjects;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity adds a WebReferralManager to this GameObject whenever this behaviour is added, and keeps
/// it from being removed while this behaviour is present.
/// </summary>
[RequireComponent(typeof(WebReferralManager))]
public class Preloader : MonoBehaviour {
    #region Exposed in Editor
    /// <summary>
    /// Loading bar whose text and progress the loading steps update; SetLoadingBarVisibility
    /// toggles its GameObject, and ChangeLoadingText stops touching it once this behaviour is
    /// destroyed or inactive.
    /// </summary>
    [SerializeField]
    private UILoadingBar _loadingBar = null;

    /// <summary>
    /// Supplies the ClickedFB and ShowLoginControlButtons actions handed to both Facebook error
    /// popups.
    /// </summary>
    [SerializeField]
    private GameMidLoad _gameMidLoad = null;

    /// <summary>
    /// Loads each popup this class shows: the Facebook permission and connection errors, the
    /// update-client prompt and the retry-connection prompt.
    /// </summary>
    [SerializeField]
    private TemplatePopupManager _templatePopupManager = null;

    //Pirate Avatars
    [SerializeField]
    private PirateAvatarRemoteAssetBundleProviderConfig _remoteAssetBundleManagerConfig;

    /// <summary>
    /// Passed to PirateAvatarsInventory.InitializeInventory together with the remote provider
    /// config above, once the server login succeeds.
    /// </summary>
    [SerializeField]
    private PirateAvatarLocalAssetBundleProviderConfig _localAssetBundleManagerConfig;
    #endregion Exposed in Editor

    #region Private Properties
    private const string HYPHEN = "-";

    /// <summary>
    /// Passed to the retry-connection popup preset each time ShowRetryConnectionPopup runs.
    /// </summary>
    private const int _retryButtonTimeOutSeconds = 5;

    private static byte[] _rawDeviceToken = null;

    private static bool _didInitFB = false;

    private static int _FBTokenInvalidCount = 0;

    /// <summary>
    /// Static so it survives the Application.LoadLevel(1) reload in ConnectToPirateKingsServer;
    /// once it is true, the higher-login check no longer triggers another reload for the rest of
    /// the process.
    /// </summary>
    private static bool _shouldShowHigherLoginPopup = false;

    private static bool _isFirstOpen = true;
    #endregion

    #region Public Properties
    /// <summary>
    /// Used for Debugger.InitLogger only outside production; in production ChooseLoggingLevel
    /// forces Console output at Error level and ignores this field and LogType.
    /// </summary>
    public Debugger.LogLevelType MinLogLevel;

    /// <summary>
    /// Seconds that LoadNeededLoginData waits, measured with Time.time, for Game Center to report
    /// DidFinishInit before it moves on anyway.
    /// </summary>
    public float GameCenterTimeout = 5.0f;
    
    public Debugger.LogType LogType = Debugger.LogType.Console;
    #endregion

    /// <summary>
    /// This class loads the game + Loading Bar/Kraken but can be used as the base for the Preloader.cs.
    /// </summary>
    #region MY_REGION
    private string deviceToken;

    #region Loading Bar Members

    /// <summary>
    /// Set by SetupLoadingProgress; OnObservableCompleted moves the bar by (end - start) / count
    /// for each completed load. For example, 0.4 to 0.95 over 5 loads adds 0.11 each time and
    /// reaches 0.95 after the fifth.
    /// </summary>
    private float _progressStartValue = 0.0f;
    
    private float _progressEndValue;

    private float _progressItemsCount;

    /// <summary>
    /// Localization keys cycled by GetNextTextKey and resolved through I2 ScriptLocalization; Start
    /// also shows index 0 directly.
    /// </summary>
    private readonly string[] _loadingBarTextKeys = new string[] 
    { 
        "LandAhoy",
        "DiscoveringIslands", 
        "RecruitingPirates", 
        "BuryingTreasures", 
        "DroppingAnchor" 
    };

    /// <summary>
    /// Grows without limit; GetNextTextKey takes it modulo the key count, so the sixth call uses 5
    /// % 5 = 0 and returns LandAhoy again.
    /// </summary>
    private int _nextLoadingBarTextIndex = 0;

    /// <summary>
    /// Starts as Observable.Empty, which completes as soon as it is subscribed, so the combined
    /// wait in OnServerLoginComplete is not held up when no Facebook login ran. LoadFBFriendsIcons
    /// replaces it with a subject that completes once the avatar atlas is built.
    /// </summary>
    private UniRx.IObservable<bool> _friendsIconsLoadingObservable = UniRx.Observable.Empty<bool>();
    #endregion Loading Bar Members

    private Action<Dictionary<string, string>> _getHttpRequestStringCallback = null;

    /// <summary>
    /// Last value given to SetProgressBarProgress. OnObservableCompleted adds its step to this
    /// value rather than to the start value, so the steps accumulate from wherever the bar
    /// currently is.
    /// </summary>
    private float _currentLoadingProgress = 0f;
    #endregion

    #region App Lifecycle methods

    /// <summary>
    /// Registers the cloud analytics sender with the GameConfig address before Start runs;
    /// SetupCloudAnalytics registers it again with the same address before it sets the properties.
    /// </summary>
    protected void Awake()
    {
        SendAppStartEventToCloudAnalytics();
    }

    /// <summary>
    /// From here, loading is driven entirely by callbacks: the prelogin coroutine calls BeginLoad
    /// with its result.
    /// </summary>
    protected void Start() {
        LoadPreloginData(BeginLoad);
        // The first key is shown directly without advancing _nextLoadingBarTextIndex, so the first
        // AdvanceLoadingText call also resolves index 0.
        SetTextWithLocalizationKey(_loadingBarTextKeys[0]);
    }

    /**
     * for getting the tracked referral chanhel, in the future maybe for something else
     */
    private void RetrieveWebParams()
    {
    }

    #endregion

    private void SendAppStartEventToCloudAnalytics()
    {
        JellyServiceLocator.RegisterCloudAnalyticsSender(JellyServiceLocator.GameConfig.CloudAnalyticsAddress);
    }

    private void ClearExpiredCachedFiles()
    {
        IFileCacheManager fileCacheManager = JellyServiceLocator.FileCacheManager;
        var preloginData = JellyServiceLocator.PreloginManager.Data;

        // Nothing is cleared when the cache manager reports that it cannot cache locally.
        if (fileCacheManager.CanCacheLocaly)
        {
            // A server LocalCacheTime of zero or less falls back to the manager's
            // CachingPeriodInDays. For example, 0 uses that default, while 7 is passed as 7.
            int localCacheTime = preloginData.LocalCacheTime <= 0 ? fileCacheManager.CachingPeriodInDays : preloginData.LocalCacheTime;
            fileCacheManager.ClearCachedFiles(localCacheTime, fileCount =>
            {
                Debugger.Log(string.Format("FileCacheManager {0} files were cleared from cache", fileCount));
            });
        }
    }
    #region Begin Load

    /// <summary>
    /// The prelogin manager's coroutine runs on this behaviour, so it stops if this GameObject is
    /// destroyed or StopAllCoroutines runs; the callback receives a success flag and the data.
    /// </summary>
    public void LoadPreloginData(Action<bool, PreloginData> callback)
    {
        StartCoroutine(JellyServiceLocator.PreloginManager.LoadPreloginData(callback));
    }

    /// <summary>
    /// This is the best place to init all base service that doesn't rely on the login response.
    /// The Game Logic already have Singletons for those classes, but here we need a locator.
    /// </summary>
    public void InitializeQualitySettingsAndNotifications() {

        #region FPS and Anti-Alizasing
        // Only on Android is the screen kept awake and 2x MSAA requested; other platforms keep
        // their settings. Notifications are cleared on every platform.
        if (Application.platform == RuntimePlatform.Android) {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            QualitySettings.antiAliasing = 2;
        }

        #endregion

        #region Clear & Init Notification
        JellyServiceLocator.ClientSideNotifications.ClearNotifications();
        #endregion
    }

    private void ChooseLoggingLevel()
    {
        bool isProduction = JellyServiceLocator.GameConfig.IsProduction;

        // JellyLog gets Error in production and Trace otherwise, regardless of the inspector
        // fields.
        if (isProduction)
        {
            Debugger.InitLogger(Debugger.LogType.Console, Debugger.LogLevelType.Error);
            JellyLog.MinLogLevel = LogLevelType.Error;
        }
        else
        {
            Debugger.InitLogger(LogType, MinLogLevel);
            JellyLog.MinLogLevel = LogLevelType.Trace;
        }
    }

    private void ChooseIfAppRunsInBackground() {
    }

    #region Initialize Services

    private void InitializeGameCenter() {
        JellyServiceLocator.CloudAnalytics.SendEvent(new InitializingGameCenterEvent());
        // The Game Center event is sent on every platform, but GameCenterManager.Initialize runs
        // only when SaveManager reports that Play Games Services is in use. LoadNeededLoginData
        // later waits on DidFinishInit for up to GameCenterTimeout.
        if (SaveManager.IsUsingPGS()) {
            Debugger.Log("Initializing Play Games Service");
            GameCenterManager.Initialize();
        }
    }

    private void InitializeFacebookPlugin() {
        JellyServiceLocator.CloudAnalytics.SendEvent(new StartFbInitEvent());
        // Initialization is started here but not awaited. ContinueConnectoToFacebook checks
        // IsInitialized and initializes the SDK itself if needed, and the two callbacks below only
        // log.
        JellyServiceLocator.PirateKingsFacebook.Initialize(FacebookSettings.AppId, OnFacebookPluginInitializedSuccess, OnFacebookPluginInitializedFail);
    }

    private void OnFacebookPluginInitializedSuccess() {
        Debugger.Log("Facebook SDK plugin initialized");
    }

    private void OnFacebookPluginInitializedFail(FacebookSdkCallFailReason failReason) {
        Debugger.Log("Facebook SDK Plugin initialization dailed. Reason: "+failReason, Debugger.LogLevelType.Error);
    }

    private void AdjustTargetFramerate() {
        // A fixed 60 fps target, set on every platform.
        Application.targetFrameRate = 60;
    }
        
    private void InitializeTrackingManager() {
        JellyServiceLocator.CloudAnalytics.SendEvent(new InitializeTrackingManagerEvent());
    }

    #endregion

    private string GetArchBits()
    {
        // IntPtr.Size is the pointer width in bytes: 4 gives 32bit, 8 gives 64bit and any other
        // size gives N/A.
        switch (IntPtr.Size)
        {
            case (32 / 8):
                return "32bit";
            case (64 / 8):
                return "64bit";
            default:
                return "N/A";
        }
    }

    private void TraceLogPreviousSession()
    {
        // Any exception is swallowed, so a broken save never stops loading.
        try
        {
            // Reads what OnServerLoginComplete stored on an earlier successful login (player
            // image, island image, last name and key) and writes it to the trace log as a summary.
            var playerImage = SaveManager.LoadPlayerImage();
            var islandImage = SaveManager.LoadPlayerIslandImage();

            int coins = SaveManager.LastSlotMachineTokenCount;
            string name = SaveManager.LastPlayerName;
            string ckId = SaveManager.LastPlayerCKID;

            // The summary needs both images; if either is missing, only a no-data line is written.
            if (playerImage == null || islandImage == null)
            {
                JellyServiceLocator.TraceLogManager.WriteEntry("No previous session data.");
                return;
            }

            const string strTemplate = "Name:{0}\nSecret Key: {1}\nCoins: {2}\nSpins: {3}\nCash: {4}\nShields: {5}\nIsland: {6}";
            // A null name is shown as a placeholder text, while a null key is formatted as empty
            // text.
            string str = string.Format(strTemplate, name ?? "Not specified yet!", ckId, coins, playerImage.Spins, playerImage.Cash, playerImage.Shields, islandImage);
            JellyServiceLocator.TraceLogManager.WriteEntry("Previous session summary:\n" + str);
        }
        catch (Exception)
        {
        }
    }

    private void InitializeTraceLogging(PreloginData preloginData)
    {
        // A TraceLogSize of zero or less leaves the trace log manager uninitialized and only logs
        // that tracing is off.
        if (preloginData.TraceLogSize > 0)
        {
            Debugger.Log(string.Format("Initializing trace log with size: {0}, Lvl: {1}", preloginData.TraceLogSize, preloginData.TraceLogUnityLogLevel));
            try
            {
                bool isProduction = JellyServiceLocator.GameConfig.IsProduction;
                // The second argument is true outside production and false in production; an
                // exception here is logged and loading continues.
                JellyServiceLocator.TraceLogManager.Initialize(preloginData.TraceLogSize, !isProduction);
            }
            catch (Exception e)
            {
                Debugger.Log("Failed initializing TraceLogManager: "+e.Message);
            }
        }
        else
        {
            Debugger.Log("Trace logging is disabled (0 log size)");
        }
    }

    private void TraceLogClientArchAndVersion()
    {
        var archBits = GetArchBits();
        // The doubled braces are literal braces in string.Format, so the entry wraps version,
        // bundle code, platform, arch and device time inside { }.
        var str = string.Format("-================={{ Game is loading, arch: {0}({1}){2}-{3} Device Time: {4} }}================-", 
                                JellyServiceLocator.GameConfig.BuildGameVersion, 
                                JellyServiceLocator.GameConfig.BuildBundleVersionCode, 
                                Application.platform, 
                                archBits, 
                                DateTime.Now);
        JellyServiceLocator.TraceLogManager.WriteEntry(str);
    }

    private void BeginLoad(bool dataLoadedSuccessfully, PreloginData preloginData)
    {
        // Analytics is set up first so that the Facebook, Game Center and tracking events sent a
        // few lines below already carry IsFeatureOn and the super properties.
        SetupCloudAnalytics(preloginData);
        // Logging levels are chosen before the Debugger.Log calls further down.
        ChooseLoggingLevel();
        InitializeQualitySettingsAndNotifications();
        ChooseIfAppRunsInBackground();

        InitializeFacebookPlugin();
        InitializeGameCenter();
        AdjustTargetFramerate();
        InitializeTrackingManager();

        string archBits = GetArchBits();
        Debugger.Log("Begin load (arch="+archBits+")");

        // The trace log is initialized before the two methods that follow write their entries.
        InitializeTraceLogging(preloginData);
        TraceLogPreviousSession();
        TraceLogClientArchAndVersion();

        InitializeLanguage(preloginData);

        // Init the error Reporter
        JellyServiceLocator.ErrorReportingManager.InitLogger(preloginData);

        // An existing TutorialManager singleton is destroyed through DestroySingletone(true)
        // before the login flow starts.
        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.DestroySingletone(true);
        }

        ClearExpiredCachedFiles();

        AdvanceLoadingText();

        // On web builds only RetrieveWebParams runs here, and this method does not call StartGame;
        // every other platform goes straight to StartGame.
        if (RuntimePlatformHelper.IsWeb)
        {
            RetrieveWebParams();
        }
        else
        {
            StartGame();
        }
    }

    private static void SetupCloudAnalytics(PreloginData preloginData)
    {
        JellyServiceLocator.RegisterCloudAnalyticsSender(JellyServiceLocator.GameConfig.CloudAnalyticsAddress);

        var cloudAnalytics = JellyServiceLocator.CloudAnalytics;
        // The feature switch comes from the prelogin data; the super properties below are set
        // either way.
        cloudAnalytics.IsFeatureOn = preloginData.CloudAnalyticsOn;
        cloudAnalytics.AddUpdateSuperProperty("DeviceID", JellyUniqueIdentifierUtil.GetUniqueIdentifier());
        // A new GUID is created on each call, so each run of BeginLoad starts a new SessionID.
        cloudAnalytics.AddUpdateSuperProperty("SessionID", Guid.NewGuid().ToString());
        // Game version and bundle code joined by a dot; for example, 1.2.3 and 45 give 1.2.3.45.
        cloudAnalytics.AddUpdateSuperProperty("Version", JellyServiceLocator.GameConfig.BuildGameVersion + "." + JellyServiceLocator.GameConfig.BuildBundleVersionCode);
        cloudAnalytics.AddUpdateSuperProperty("Platform", Application.platform.ToString());

        // The event flag is true when the prelogin data are not default values.
        JellyServiceLocator.CloudAnalytics.SendEvent(new PreloginDataReceivedEvent(!preloginData.IsDefaultValues));
    }

    #endregion

    private void ChangeLoginButtons()
    {
        if (!SaveManager.IsConnectedRegular && !SaveManager.IsConnectedToFacebook)
        {
            _gameMidLoad.ShowLoginControlButtons();
        }
    }

    #region LanguageManager
    private static void InitializeLanguage(PreloginData preloginData)
    {
        bool isLanguageGlobalOn = preloginData.LangGlobalFeatureOn;

        bool isCurrentPlatformOn = OsDetector.FeatureFlagByPlatform.IsFeatureEnabledForCurrentPlatform(preloginData.LangAndroidFeatureOn, preloginData.LangIOSFeatureOn, preloginData.LangWebFeatureOn);

        // The feature is on only when both the global flag and the current platform's flag are
        // set; for example, global on with the Android flag off gives false on Android.
        bool isLanguageFeatureOn = isLanguageGlobalOn && isCurrentPlatformOn;
        bool isFirstTimePreloginLanguage = SaveManager.FirstTimePreloginLanguage;
        // The first-time flag is read before it is cleared below, so only the first run passes
        // true to the language manager.
        JellyServiceLocator.LanguageManager.SetDeviceLanguageByFeatureFlag(isLanguageFeatureOn, isFirstTimePreloginLanguage);
        //if first time LanguageManger is initialized, set to false
        SaveManager.FirstTimePreloginLanguage = false;
    }
    #endregion

    #region FB or GC Connect Flow
    /// <summary>
    /// Facebook takes priority over regular and Game Center logins. When none of the three saved
    /// states is set, neither branch runs and this method does not advance loading.
    /// </summary>
    public void StartGame()
    {
        if (SaveManager.IsConnectedToFacebook)
        {
            ConnectToFacebook();
        }
        else if (SaveManager.IsConnectedRegular || SaveManager.IsConnectedToGameCenter)
        {
            ContinueLoading();
        }
    }

    public void ConnectToFacebook()
    {
        // Waits for prelogin data because the continuation reads IsFriendsPermissionMandatory from
        // them.
        StartCoroutine(WaitForPreloginData(ContinueConnectoToFacebook));
    }

    private void ContinueConnectoToFacebook()
    {
        var isFriendsPermissionRequired = JellyServiceLocator.PreloginManager.Data.IsFriendsPermissionMandatory;
        // Logs in directly when the SDK is ready; otherwise it initializes the SDK first and logs
        // in from the success callback. An initialization failure reaches OnFbLoginComplete as a
        // failed login with SdkIsNotInitialized, so it ends in the connection error popup unless
        // its text matches a configured override.
        if (JellyServiceLocator.PirateKingsFacebook.IsInitialized)
        {
            Debugger.Log("Preloader :: ConnectToFacebook() sdk initialized");
            JellyServiceLocator.PirateKingsFacebook.Login((didSuccess, reason, failReason) => OnFbLoginComplete(didSuccess, reason, failReason), isFriendsPermissionRequired);
        }
        else
        {
            JellyServiceLocator.PirateKingsFacebook.Initialize(FacebookSettings.AppId, () =>
            {
                JellyServiceLocator.PirateKingsFacebook.Login((didSuccess, reason, failReason) => OnFbLoginComplete(didSuccess, reason, failReason), isFriendsPermissionRequired);
            }, 
            failResult =>
            {
                OnFbLoginComplete(false, "Can't initialize facebook plugin", FacebookSdkCallFailReason.SdkIsNotInitialized);
            });
        }
    }

    IEnumerator WaitForPreloginData(Action callback)
    {
        // Polls once per frame, with no timeout, until the prelogin manager holds data.
        while (JellyServiceLocator.PreloginManager.Data == null)
        {
            yield return null;
        }

        callback.SafeInvoke();
    }

    void OnFbLoginComplete(bool didSucceed, string reason, FacebookSdkCallFailReason failReason)
    {
        if (!didSucceed)
        {
            JellyLog.Log("Error response during login to facebook: " + reason, LogLevelType.Error);
            // A failed login counts as success when its reason text matches one of the server's
            // override strings and cached Facebook data can be loaded.
            didSucceed = ShouldContinueWithCachedFacebook(reason);

        }

        // The error flag and login state are saved before the liveness check below, so they are
        // persisted even if this preloader has already been destroyed.
        SaveManager.HasFBError = !didSucceed;
        SaveManager.SaveFacebookLoginState();

        // !this uses Unity's overloaded equality, which is true for a destroyed object; the flow
        // also stops when the GameObject is inactive.
        if (!this || !this.gameObject || !this.gameObject.activeSelf)
        {
            return;
        }

        JellyLog.Log("Preloader: Got Facebook Callback didSucceed=" + didSucceed);

        // On success, the friends avatar atlas load starts before ContinueLoading, so its
        // observable is in place when OnServerLoginComplete collects the loads.
        // CriticalPermissionNotGranted shows the permission popup, and any other failure shows the
        // connection popup.
        if (didSucceed)
        {
            LoadFBFriendsIcons();
            ContinueLoading();
        }
        else if (failReason == FacebookSdkCallFailReason.CriticalPermissionNotGranted)
        {
            JellyLog.Log("Got permission error on facebook");
            DisplayFBPermissionErrorPopup();
        }
        else
        {
            JellyLog.Log("Got Connection error on facebook");
            DisplayFBConnectErrorPopup();
        }
    }

    private bool ShouldContinueWithCachedFacebook(string errorReason)
    {
        // Returns false unless the reason matches an override and the cached data initialize. Only
        // then is the locator rebound and the switch written to the trace log, the debugger at
        // Error level and Crashlytics.
        var isSuccessful = false;
        var shouldOverrideReason = IsErrorReasonShouldOverride(errorReason);

        if (shouldOverrideReason)
        {
            var cachedPirateKingsFb = new CachedPirateKingsFacebook();
            isSuccessful = cachedPirateKingsFb.InitializeCachedData();

            if (isSuccessful)
            {
                //set replace implementation
                JellyServiceLocator.RebindToCachedFacebook(cachedPirateKingsFb);

                var errorsToOverride = string.Join(",", JellyServiceLocator.PreloginManager.Data.FacebookErrorsOverride);
                var log = $"Initializing cached facebook for reason {errorReason}\nOverride strings {errorsToOverride}";

                JellyServiceLocator.TraceLogManager.WriteEntry(log);
                Debugger.Log(log, Debugger.LogLevelType.Error);
                CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.Facebook, errorReason, log);
            }
        }

        return isSuccessful;
    }

    private bool IsErrorReasonShouldOverride(string errorReason)
    {
        var errors = JellyServiceLocator.PreloginManager.Data.FacebookErrorsOverride;
        if (errors.IsNullOrEmpty())
        {
            return false;
        }

        // Case-sensitive substring match against each configured string; for example, with the
        // override timeout, the reason Request timeout returns true. A null or empty list returns
        // false before the loop.
        for (var i = 0; i < errors.Length; i++)
        {
            var errorStr = errors[i];
            if (errorReason.Contains(errorStr))
            {
                return true;
            }
        }

        return false;
    }

    private void LoadFBFriendsIcons()
    {
        // A UniRx Subject also completes subscribers that arrive after OnCompleted, so the atlas
        // may finish before OnServerLoginComplete subscribes without the wait hanging.
        var friendsIconsLoadingObservable = new Subject<bool>();
        _friendsIconsLoadingObservable = friendsIconsLoadingObservable;

        JellyServiceLocator.PirateKingsFacebook.BuildUserAndFriendsAvatarsAtlas(() =>
        {
            friendsIconsLoadingObservable.OnCompleted();
        });
    }
       
    /// <summary>
    /// Both Facebook popups use the same FBConnectError preset with the GameMidLoad actions; they
    /// differ only in the template loaded and the trace message.
    /// </summary>
    private void DisplayFBPermissionErrorPopup()
    {
        var popupTemplateType = TemplatePopupManager.PopupTemplateType.FbPermissionFailMobile;
        var popupTemplate = _templatePopupManager.LoadPopupTemplate(popupTemplateType, null);

        // Tells the preset whether the loaded template has a CancelButton element.
        bool hasCancelButton = popupTemplate.TryGetElement("CancelButton") != null;
        var templatePopupConfig = TemplateConfigPresets.FBConnectError(_gameMidLoad.ClickedFB, _gameMidLoad.ShowLoginControlButtons, hasCancelButton);

        templatePopupConfig.ApplyToPopup(popupTemplate);

        JellyServiceLocator.TraceLogManager.WriteEntry("Displaying Facebook permission error popup");
    }

    private void DisplayFBConnectErrorPopup()
    {
        var popupTemplateType = TemplatePopupManager.PopupTemplateType.FbConnectFailMobile;
        var popupTemplate = _templatePopupManager.LoadPopupTemplate(popupTemplateType, null);

        bool hasCancelButton = popupTemplate.TryGetElement("CancelButton") != null;
        var templatePopupConfig = TemplateConfigPresets.FBConnectError(_gameMidLoad.ClickedFB, _gameMidLoad.ShowLoginControlButtons, hasCancelButton);

        templatePopupConfig.ApplyToPopup(popupTemplate);

        JellyServiceLocator.TraceLogManager.WriteEntry("Displaying Facebook connection error popup");
    }
    #endregion

    #region Continule Loading
    private void InitializeNotificationServices()
    {
    }
    
    public void ContinueLoading() {
        SetLoadingBarVisibility(true);
        AdvanceLoadingText();

        InitializeNotificationServices();

        // A saved Facebook connection without a live Facebook login stops here with the connection
        // error popup, and no server login is attempted.
        if (SaveManager.IsConnectedToFacebook && !JellyServiceLocator.PirateKingsFacebook.IsLoggedIn)
        {
            JellyLog.Log("Requested to connect to facebook, but facebook reports we're not logged in");

            DisplayFBConnectErrorPopup();
        }
        else
        {
            // The 0.25 value is applied only after WaitForEndOfFrame, while LoadNeededLoginData
            // sets its own values as it goes.
            SetProgressBarProgressOnNextFrame(0.25f);
            StartCoroutine(LoadNeededLoginData());
        }
    }

    private void SetProgressBarProgressOnNextFrame(float p)
    {
        StartCoroutine(SetProgressBarProgressOnNextFrameCoro(p));
    }

    private IEnumerator SetProgressBarProgressOnNextFrameCoro(float p)
    {
        // WaitForEndOfFrame resumes after the current frame has rendered, so the value lands at
        // the end of this frame.
        yield return new WaitForEndOfFrame();
        SetProgressBarProgress(p);
    }

    /// <summary>
    /// Returns false when no higher login is saved or its rank is negative, and when the saved type
    /// is Game Center and Game Center is authenticated. Any other saved type, such as Facebook with
    /// rank 1, returns true.
    /// </summary>
    public static bool CheckForHigherLogin() 
    {
        var savedLoginType = SaveManager.HighestLoginSaved;
        if (savedLoginType == SaveManager.SavedLoginType.None ||
            SaveManager.HighestLoginRank < 0)
        {
            return false;
        }
        
        if (GameCenterManager.IsUserAuthenticated &&
            savedLoginType == SaveManager.SavedLoginType.GameCenter)
        {
            return false;
        }

        return true;
    }

    #endregion

    #region LoadingBar

    void OnProgressValueChange(float currentValue) {
        SetProgressBarProgress(currentValue);
    }

    private void AdvanceLoadingText()
    {
        string key = GetNextTextKey();
        SetTextWithLocalizationKey(key);
    }

    private void SetTextWithLocalizationKey(string textKey)
    {
        string loadingBarText = I2.Loc.ScriptLocalization.Get(textKey);
        ChangeLoadingText(loadingBarText);
    }

    string GetNextTextKey()
    {
        string key = _loadingBarTextKeys[_nextLoadingBarTextIndex % _loadingBarTextKeys.Length];
        _nextLoadingBarTextIndex++;
        return key;
    }

    void ChangeLoadingText(string newText)
    {
        JellyLog.Log("Changing loading bar text: "+newText);
        // Uses the same destroyed-or-inactive guard as OnFbLoginComplete, but logs a warning
        // instead of updating the loading bar.
        if (!this || !this.gameObject || !this.gameObject.activeSelf)
        {
            JellyLog.Log("Failed Changing loading bar text - null or inactive gameobject", LogLevelType.Warn);
            return;
        }
        _loadingBar.UpdateText(newText);
    }
    #endregion

    private void Update()
    {
        // if this is the preloader and we got back press, close the game
        if (Application.loadedLevel == 1 && Input.GetKeyUp(KeyCode.Escape))
        {
            Debugger.Log("Closing application because back was pressed during preloader");
            Application.Quit();
        }
    }

    public void SetProgressBarProgress(float progress)
    {
        // Records the value so that OnObservableCompleted can step from it, then passes it to the
        // bar with false as the second argument.
        _currentLoadingProgress = progress;
        _loadingBar.UpdateProgress(progress, false);
    }

    #region Connect to Pirate Kings Server

    private IEnumerator LoadNeededLoginData()
    {
        // Yields one frame before the Game Center wait begins.
        yield return null;

        #region Game Center Load
        JellyServiceLocator.CloudAnalytics.SendEvent(new StartWaitingForGameCenterInitializationEvent());
        
        // With the default of 5 and Time.time at 12, for example, the loop ends at 17 even if Game
        // Center never finishes.
        var gcTimeLimit = Time.time + GameCenterTimeout;
        while (!GameCenterManager.DidFinishInit && Time.time < gcTimeLimit)
        {
            yield return null;
        }
            
        AdvanceLoadingText();
        SetProgressBarProgress(0.2f);
        #endregion Game Center Load

        #region GCM Load

        _rawDeviceToken = null;

        JellyServiceLocator.CloudAnalytics.SendEvent(new StartWaitingForPushNotificationRegistrationEvent());
        // Yielding the nested coroutine waits until it ends; the id arrives through the callback
        // into deviceToken, which the server login sends.
        yield return StartCoroutine(GCMManager.GetRegistrationId(id => deviceToken = id));
        SetProgressBarProgress(0.25f);

        AdvanceLoadingText();

        #endregion GCM Load

        ConnectToPirateKingsServer();
    }

    private void ConnectToPirateKingsServer()
    {
        JellyServiceLocator.CloudAnalytics.SendEvent(new FurtherChecksBeforeServerConnectionEvent());

        //FB check
        var pirateKingsFacebook = JellyServiceLocator.PirateKingsFacebook;
        if (SaveManager.IsConnectedToFacebook)
        {
            JellyServiceLocator.TraceLogManager.WriteEntry("Saved game was connected to facebook");
            // A saved Facebook connection needs both a live login and a user id; otherwise the
            // connection popup is shown and no request is sent.
            if (!pirateKingsFacebook.IsLoggedIn || string.IsNullOrEmpty(pirateKingsFacebook.UserId))
            {
                JellyServiceLocator.TraceLogManager.WriteEntry("Error: No facebook data loaded");
                DisplayFBConnectErrorPopup();
                        
                return;
            }
        }
        else
        {
            JellyServiceLocator.TraceLogManager.WriteEntry("Saved game was NOT connected to facebook");    

            //Regular/GC login check
            if (CheckForHigherLogin() && !_shouldShowHigherLoginPopup)
            {
                JellyServiceLocator.TraceLogManager.WriteEntry("Higher login exists - restarting game to show the higher login popup");
                StopAllCoroutines();
                _shouldShowHigherLoginPopup = true;
                SaveManager.IsConnectedToGameCenter = false;
                Application.LoadLevel(1);
                return;
            }
        }

        SetProgressBarProgress(0.3f);

        string gcId = GameCenterManager.GetUserID();
        JellyServiceLocator.TraceLogManager.WriteEntry("Game center Id = " + (gcId ?? "*NONE*"));

        string languageCode = JellyServiceLocator.LanguageManager.CurrentLanguageCode;

        string[] friendsIds = null;

        // Playing friends ids are sent unless prelogin data exist and ask not to send them; when
        // there are no prelogin data, the ids are sent.
        if (JellyServiceLocator.PreloginManager.Data == null ||
            !JellyServiceLocator.PreloginManager.Data.DontSendFacebookIdsToServer)
        {
            friendsIds = pirateKingsFacebook.PlayingFriendsIds;
        }

        var udid = JellyUniqueIdentifierUtil.GetUniqueIdentifier();
        var facebookId = pirateKingsFacebook.ScopedUserId;

        JellyServiceLocator.CloudAnalytics.SendEvent(new SendingLoginRequestEvent());

        TraceLogLoginType(gcId, facebookId);
        AnalyticsManager.SetPlayerIdentifiers(udid, gcId, facebookId);
        // The reply, including a connection failure, arrives at OnServerLoginComplete; deviceToken
        // is whatever the GCM step stored there.
        JellyServiceLocator.CkmClient.Login(udid, gcId, deviceToken, facebookId, pirateKingsFacebook.UserFullName, pirateKingsFacebook.Email, languageCode, friendsIds, JellyServiceLocator.GameConfig.BuildGameVersionFormatted, pirateKingsFacebook.BusinesToken, OnServerLoginComplete);
    }

    private void TraceLogLoginType(string gcid, string facebookId)
    {
        // A Facebook id takes precedence over a Game Center id, which takes precedence over the
        // device id; for example, an empty Facebook id with a non-empty Game Center id logs GCID.
        var loginType = "UDID";
        if (!String.IsNullOrEmpty(facebookId))
        {
            loginType = "FBID";
        }
        else if (!String.IsNullOrEmpty(gcid))
        {
            loginType = "GCID";
        }

        JellyServiceLocator.TraceLogManager.WriteEntry("Logged in with " + loginType);
    }

    #region Pirate Avatars loading

    private void InitializePirateAvatars()
    {
        JellyServiceLocator.PirateAvatarsInventory.InitializeInventory(_remoteAssetBundleManagerConfig, _localAssetBundleManagerConfig);
    }

    #endregion Pirate Avatars loading

    /// <summary>
    /// Reruns only the server login step, skipping the Game Center and push registration waits and
    /// reusing the deviceToken obtained earlier.
    /// </summary>
    public void TryReconnectingToServer()
    {
        SetLoadingBarVisibility(true);
        ConnectToPirateKingsServer();
    }

    #region Login Server complete methods

    private void OnServerLoginComplete(LoginResponse loginResponse)
    {
        // The analytics event is sent before any check, so connection failures are reported too.
        bool success = !loginResponse.IsConnectionFailure && loginResponse.IsValid;
        JellyServiceLocator.CloudAnalytics.SendEvent(new LoginCompleteEvent(success, loginResponse.Key));
        
        // Expects the preloader to be scene index 1; if this behaviour is destroyed or another
        // scene is loaded, it logs an error and does nothing further.
        if (!this || !this.gameObject || Application.loadedLevel != 1) {
            Debug.LogError("Server login complete, but something is wrong! Please verify that the scenes are in the correct order in the build-settings!");
            return;
        }

        // A connection failure hides the bar and offers a retry without storing the response.
        if (loginResponse.IsConnectionFailure)
        {
            ShowRetryConnectionPopup();
            this.SetLoadingBarVisibility(false);
            return;
        }

        // Stops any coroutines still running on this behaviour before the response is used.
        StopAllCoroutines();

        //set static login response
        LoginResponseContainer.LoginResponse = loginResponse;

        // The container assignment above happens for invalid responses as well. It must precede
        // InitializeSpecialOfferBundle, InitializePirateAvatarsDatabase and LoadPromoPopups, which
        // read the response from LoginResponseContainer rather than from this parameter. The cache
        // expiration is also applied either way.
        SetupTheExpirationTime(loginResponse);

        // Each invalid case ends the flow. AttemptToFBConnectOnNewUser logs out of Facebook and
        // saves the login state, OldGameClient hides the bar and shows the update popup,
        // FBTokenInvalid shows the Facebook connection popup, and anything else shows the retry
        // popup.
        if (!loginResponse.IsValid) {
            if (loginResponse.ErrorCode == ErrorCodeType.AttemptToFBConnectOnNewUser)
            {
                JellyServiceLocator.PirateKingsFacebook.Logout(result => SaveManager.SaveFacebookLoginState());
            }
            else if (loginResponse.ErrorCode == ErrorCodeType.OldGameClient)
            {
                SetLoadingBarVisibility(false);
                TemplatePopupTemplate popupTemplate = _templatePopupManager.LoadPopupTemplate(TemplatePopupManager.PopupTemplateType.UpdateClient, null);
                TemplatePopup.TemplatePopupConfig templatePopupConfig = TemplateConfigPresets.GetUpdateClient();
                templatePopupConfig.ApplyToPopup(popupTemplate);
            }
            else if (loginResponse.ErrorCode == ErrorCodeType.FBTokenInvalid)
            {
                DisplayFBConnectErrorPopup();
            }
            else
            {
                Debugger.Log("Failed to connect to server.", Debugger.LogLevelType.Error);
                ShowRetryConnectionPopup();
            }
            
            return;
        }

        TraceLogInviteableFriends();

        // The avatar inventory is set up before InitializePirateAvatarsDatabase runs below.
        InitializePirateAvatars();

        if (loginResponse.IsConnectedToFacebook)
        {
            // We connected via FB. If we had regular login otherwise, we should not
            // treat it as a regular login but rather as FB. This way, reconnects
            // due to connection failures will connect to the same user, but if for
            // some reason the user isn't connected to that account anymore, a new
            // account will be created
            SaveManager.IsConnectedRegular = false;

            // When the Facebook login resolved to the same key as the stored regular login, the
            // stored regular key and name are blanked.
            if (loginResponse.Key == SaveManager.RegularSecretKey) {
                SaveManager.RegularSecretKey = "";
                SaveManager.RegularUserName = "";
            }
        }
        else
        {
            // If not connected via facebook, mark the player as regular player, and save his
            // userid, so we could save it to show the main menu
            SaveManager.IsConnectedRegular = true;
            SaveManager.RegularUserName = loginResponse.PlayerMetaData.Name;
            SaveManager.RegularSecretKey = loginResponse.Key;
        }

        JellyServiceLocator.IncentiveManager.Initialize();

        ReportAnalytics(loginResponse);

        AdvanceLoadingText();

        SetProgressBarProgress(0.4f);

        // These saved values, together with the player and island images below, are what
        // TraceLogPreviousSession summarizes on the next launch.
        SaveManager.AddSecretKeyToLog(loginResponse.Key);
        SaveManager.LastPlayerCKID = loginResponse.Key;
        SaveManager.LastPlayerName = loginResponse.PlayerMetaData.Name;

        SaveManager.StorePlayerImage(loginResponse.PlayerState);
        SaveManager.StorePlayerIslandImage(loginResponse.Island);

        InitializeSpecialOfferBundle();

        // Five loads gate the scene switch, and each one moves the bar a step through
        // DoOnCompleted when it completes.
        var observablesList = new List<UniRx.IObservable<bool>>()
        {
            LoadPlayerIslandAndAllIslands(loginResponse).DoOnCompleted(OnObservableCompleted),
            InitializePirateAvatarsDatabase().DoOnCompleted(OnObservableCompleted),
            LoadActivePowerups().DoOnCompleted(OnObservableCompleted),
            _friendsIconsLoadingObservable.DoOnCompleted(OnObservableCompleted),
            LoadPromoPopups().DoOnCompleted(OnObservableCompleted)
        };

        LoadData<GetLanguageResponse>((callback) => JellyServiceLocator.LanguageManager.GetLanguage(callback));

        JellyServiceLocator.FriendsManager.LoadFriends();

        LoadData<LeaderboardData>((callback) => JellyServiceLocator.LeaderboardDataManager.GetLeaderboardData(callback));

        LoadData<GetGiftDataResponse>((callback) => JellyServiceLocator.GiftDataManager.GetGiftData(callback));

        // The step size comes from the list size: 5 items from 0.4 to 0.95 give 0.11 per
        // completion.
        SetupLoadingProgress(0.4f, 0.95f, observablesList.Count);

        // WhenAll completes only after every observable has completed. The first error from any of
        // them, such as an invalid avatar list, shows the retry popup instead of loading the game.
        Observable.WhenAll(observablesList)
            .Subscribe(bools => {},
                exception => 
                {
                    Debugger.Log(exception.ToString(), Debugger.LogLevelType.Error);
                    ShowRetryConnectionPopup();
                },
                () =>
                {
                    observablesList = null;
                    LoadGameLevel();
                });
    }

    private UniRx.IObservable<bool> LoadActivePowerups()
    {
        var subject = new Subject<bool>();

        var iPowerupManager = JellyServiceLocator.PowerupManager;

        // Both the error handler and the success handler complete the subject, so a powerup
        // failure is only logged and never fails the combined wait.
        iPowerupManager.GetActivePowerupsAsList().Catch( e =>
        {
            Debugger.Log(e.Message, Debugger.LogLevelType.Error);
            subject.OnCompleted();
        }).Then( powerups =>
        {
            Debug.Log("Active Powerups were loaded");
            subject.OnCompleted();
        });

        return subject;
    }

    private void InitializeSpecialOfferBundle()
    {
        var specialOfferBundleBundleDataManager = JellyServiceLocator.SpecialOfferBundleBundleDataManager;

        var premiumPackage = LoginResponseContainer.LoginResponse.SpecialOfferPremiumPackage;
        // A non-null package that is not valid also gets SetupNoSpecialOffer, but only a null
        // package logs the no-offer message.
        var shouldDisplaySpecialOfferPremiumPackage = premiumPackage != null && premiumPackage.IsValid;
        if (shouldDisplaySpecialOfferPremiumPackage)
        {
            specialOfferBundleBundleDataManager.SetupSpecialOffer(premiumPackage);
        }
        else
        {
            if (premiumPackage == null)
            {
                Debugger.Log("No Special Offer for this player");
            }
            specialOfferBundleBundleDataManager.SetupNoSpecialOffer();
        }
    }

    private void SetupLoadingProgress(float startValue, float endValue, int itemsCount)
    {
        _progressStartValue = startValue;
        _progressEndValue = endValue;
        _progressItemsCount = itemsCount;
    }

    private void OnObservableCompleted()
    {
        // Adds one step to the current progress rather than to the start value; for example, at
        // 0.62 with a 0.11 step the bar moves to 0.73.
        var nextProgressStartValue = _currentLoadingProgress + ((_progressEndValue - _progressStartValue) / _progressItemsCount);
        SetProgressBarProgress(nextProgressStartValue);
    }

    private UniRx.IObservable<bool> LoadPlayerIslandAndAllIslands(LoginResponse loginResponse)
    {
        // All world versions are summed and passed along with the list; for example, versions 3, 5
        // and 2 give 10. The subject completes from the resource manager's callback and never
        // errors.
        int versionsSum = 0;
        var versions = loginResponse.WorldVersions;

        foreach (int versionValue in versions )
        {
            versionsSum += versionValue;
        }
            
        var subject = new Subject<bool>();
        JellyServiceLocator.ResourceManager.PlayerIslandAndMapIslands(loginResponse.WorldVersions,
                                                                      loginResponse.Island.Level, 
                                                                      versionsSum, 
                                                                      () => subject.OnCompleted());

        return subject;
    }

    private UniRx.IObservable<bool> InitializePirateAvatarsDatabase()
    {
        var subject = new Subject<bool>();

        JellyServiceLocator.CkmClient.GetAvailablePirateAvatarsList((response) =>
        {
            // A valid list loads the promo assets first, then bootstraps the feature with the
            // avatar id from the stored login response and completes when bootstrapping calls
            // back. An invalid list errors the subject, which makes the combined wait show the
            // retry popup.
            if (response.IsValid)
            {
                var loginResponse = LoginResponseContainer.LoginResponse;
                string preSelectedAvatarId = loginResponse.PlayerMetaData.PirateAvatar;

                // Before the user should get his avatar
                JellyServiceLocator.PirateAvatarController.LoadMyPirateSettingsPromoAssets(response);
                JellyServiceLocator.PirateAvatarController.BootstrapFeature(preSelectedAvatarId, response.Avatars, () => subject.OnCompleted());
            }
            else
            {
                subject.OnError(new Exception("invalid response GetAvailablePirateAvatarsListResponse"));
            }
        });

        return subject;
    }

    private void TraceLogInviteableFriends()
    {
        // The invitable friends count is written only when Facebook reports a login.
        if (JellyServiceLocator.PirateKingsFacebook.IsLoggedIn) 
        {
            var inviteableFriendsCount = JellyServiceLocator.PirateKingsFacebook.InvitableFriendsCount;
            JellyServiceLocator.TraceLogManager.WriteEntry("Number of inviteable friends = " + inviteableFriendsCount);
        }
    }

    private void ReportAnalytics(LoginResponse loginResponse)
    {
        // A Facebook connect is reported only when the server granted the FB bonus; the session
        // start is reported with the key in all cases, and then the Facebook ids in cloud
        // analytics are refreshed.
        if (loginResponse.DidReceiveFBBonus)
        {
            JellyServiceLocator.UserTrackingManager.ReportFBConnect();
        }

        JellyServiceLocator.UserTrackingManager.ReportSessionStart(loginResponse.Key);

        UpdateIdsToCloudAnalytics();
    }

    /// <summary>
    /// Wraps a callback-style request as an observable that completes on a valid response and, on
    /// an invalid one, errors with a message naming the response type.
    /// </summary>
    private UniRx.IObservable<bool> LoadData<T>(Action<Action<T>> networkCallMethod) where T : BaseServerResponse
    {
        var subject = new Subject<bool>();

        networkCallMethod.Invoke((response) =>
        {
            if (response.IsValid)
            {
                subject.OnCompleted();
            }
            else
            {
                subject.OnError(new Exception($"cannot pull data {typeof(T).FullName}"));
            }
        });

        return subject;
    }

    private UniRx.IObservable<bool> LoadPromoPopups()
	{
        var subject = new Subject<bool>();

        var daysPassed = LoginResponseContainer.LoginResponse.DaysSinceLastLoggedIn;
        var navButtonData = LoginResponseContainer.LoginResponse.PromotionalIconData;
        int buildVersion = JellyServiceLocator.GameConfig.BuildGameVersionNumeric;
        JellyServiceLocator.CkmClient.GetPromoPopupsList(daysPassed, buildVersion, (response) =>
        {
            // Always completes, so promo data never block loading. An invalid response still
            // initializes the promo service, with no popups but with the navigation button data
            // from the login response.
            if (response.IsValid)
            {
                JellyServiceLocator.PromoService.Initialize(response.PopupA, response.PopupB, navButtonData);
            }
            else
            {
                JellyServiceLocator.PromoService.Initialize(null, null, navButtonData);
            }

            subject.OnCompleted();
        });

        return subject;
	}

    /// <summary>
    /// Runs after login, so the FBID and TPID super properties reflect the Facebook state at that
    /// point, alongside the properties set in SetupCloudAnalytics.
    /// </summary>
    private void UpdateIdsToCloudAnalytics()
    {
        var cloudAnalytics = JellyServiceLocator.CloudAnalytics;
        var pirateKingsFacebook = JellyServiceLocator.PirateKingsFacebook;

        cloudAnalytics.AddUpdateSuperProperty("FBID", pirateKingsFacebook.UserId);
        cloudAnalytics.AddUpdateSuperProperty("TPID", pirateKingsFacebook.ThirdPartyId);
    }

    private static void SetupTheExpirationTime(LoginResponse loginResponse) {
        
        // The value is in seconds; the default of 12960000 is 150 × 86400.
        string expirationDelay = loginResponse.GetDynamicParameterByName("ExpirationDelay", "12960000"); // Default 150 days
        
        int tmp;
        // A value that cannot be parsed keeps whatever Caching.expirationDelay already held and
        // logs a warning.
        if (int.TryParse(expirationDelay, out tmp))
        {
            Debugger.Log("Got expiration delay of "+tmp+" seconds");
            Caching.expirationDelay = tmp;
        }
        else 
        {
            Debugger.Log("Couldn't parse expiration delay: " + expirationDelay, Debugger.LogLevelType.Warn);
        }
    }

    private void TraceLogTheLoginResult(LoginResponse loginResponse) {
        try {
            var currentPirateAvatarId = JellyServiceLocator.PirateAvatarsInventory.CurrentPlayerAvatar.Id;

            int globalPosition = -1;
            int friendsPosition = -1;

            var leaderBoardData = JellyServiceLocator.LeaderboardDataManager.LeaderboardData;
            if (leaderBoardData != null)
            {
                // One is added to each server position, so 0 logs as 1; without leaderboard data
                // both stay -1. Missing player state logs -1 for each of its fields, and any other
                // exception, such as having no current avatar, is swallowed.
                globalPosition = leaderBoardData.LeaderboardPosition.GlobalPosition + 1;
                friendsPosition = leaderBoardData.LeaderboardPosition.FriendsPosition + 1;
            }

            const string logTemplate = "Login: name: {0}, key {1}, Island: {2}, cash: {3}, spins: {4}, shields: {5}, slot coins: {6}, has free coin? {7}, current pirate: {8}, leader board global position: {9}, leader board friends position: {10}, facebook friend permissions: {11}";
            string str = string.Format(logTemplate,
                                       loginResponse.PlayerMetaData != null ? loginResponse.PlayerMetaData.Name : "<null ref>",
                                       loginResponse.Key,
                                       loginResponse.Island,
                                       loginResponse.PlayerState != null ? loginResponse.PlayerState.Cash : -1,
                                       loginResponse.PlayerState != null ? loginResponse.PlayerState.Spins : -1,
                                       loginResponse.PlayerState != null ? loginResponse.PlayerState.Shields : -1,
                                       loginResponse.SlotSpinTokens,
                                       loginResponse.HasFreeSlotSpin,
                                       currentPirateAvatarId,
                                       globalPosition,
                                       friendsPosition,
                                       JellyServiceLocator.PirateKingsFacebook.IsFriendsPermissionGranted);
            JellyServiceLocator.TraceLogManager.WriteEntry(str);
        }
        catch (Exception)
        {
        }
    }

    #endregion

    #region Retry Connection Popup

    private void ShowRetryConnectionPopup()
    {
        var popupTemplateType = TemplatePopupManager.PopupTemplateType.RetryConnectionMobile;
        var popupTemplate = _templatePopupManager.LoadPopupTemplate(popupTemplateType, null);

        // The preset receives this preloader and the five-second timeout; the template is loaded
        // through the template manager on each call.
        var templatePopupConfig = TemplateConfigPresets.RetryConnection(this, _retryButtonTimeOutSeconds);
        templatePopupConfig.ApplyToPopup(popupTemplate);

        JellyServiceLocator.TraceLogManager.WriteEntry("Displaying connection retry popup");
    }

    #endregion Retry Connection Popup

    private void LoadGameLevel()
    {
        JellyServiceLocator.CloudAnalytics.SendEvent(new LoadingMainSceneEvent());

        TraceLogTheLoginResult(LoginResponseContainer.LoginResponse);

        SetProgressBarProgress(0.9f);

        // All three loads start at once: scene 3 in the default single mode, which replaces the
        // loaded scenes, and scenes 4 and 5 additively.
        var observablesList = new List<UniRx.IObservable<AsyncOperation>>()
        {
            SceneManager.LoadSceneAsync(3).AsAsyncOperationObservable(),
            SceneManager.LoadSceneAsync(4, LoadSceneMode.Additive).AsAsyncOperationObservable(),
            SceneManager.LoadSceneAsync(5, LoadSceneMode.Additive).AsAsyncOperationObservable(),
        };

        // Scene 2 is loaded additively only after all three operations complete; an error is only
        // logged and shows no retry popup.
        Observable.WhenAll(observablesList)
            .Subscribe(ops => { },
                exception => { Debugger.Log(exception.ToString(), Debugger.LogLevelType.Error); },
                () =>
                {
                    observablesList = null;
                    SceneManager.LoadScene(2, LoadSceneMode.Additive);
                });
    }
    #endregion Connect to Pirate Kings Server

    #region Loading Bar Visibility
    
    public void SetLoadingBarVisibility(bool visible) {
        _loadingBar.gameObject.SetActive(visible);
    }

    #endregion Loading Bar Visibility

    #region Game Bar Visibitlit
    
    protected void OnApplicationPause(bool didPause)
    {
        // Only the pause transition sends ApplicationEndEvent; resuming sends nothing.
        if (didPause)
        {
            JellyServiceLocator.CloudAnalytics.SendEvent(new ApplicationEndEvent());
        }
    }
    #endregion
}
