/*
 * Keeps the game's device-saved state as static properties over JellySaveManager keys. The four
 * login flags are read into memory on first access. The Game Center and regular-login setters
 * write through at once, while the Facebook flags change only in memory until
 * SaveFacebookLoginState persists them together and updates the highest saved login. The highest
 * login is an enum value stored as an int; SaveHighestLogin only raises it, and only a Facebook
 * logout lowers it. String properties delete their key when given null or empty, so reads fall
 * back to each getter's default.
 */
using System.Collections.Generic;
using JellyTools.SaveManger;
using UnityEngine;

/// <summary>
/// The game's saved state on the device (PlayerPrefs through JellySaveManager): how the player logs in,
/// the keys of the last player, the last player and island images, and a few device settings.
/// </summary>
public static class SaveManager
{
    /// <summary>
    /// The values are compared in order by SaveHighestLogin and stored as ints, so None, GameCenter
    /// and Facebook must keep this order; reordering them would change the meaning of values
    /// already saved on devices.
    /// </summary>
    public enum SavedLoginType
    {
        None,
        GameCenter,
        Facebook
    }

    #region Keys
    private const string IS_CONNECTED_TO_FACEBOOK = "IsConnectedToFacebook";
    private const string IS_CONNECTED_REGULAR = "IsConnectedRegular";
    private const string IS_CONNECTED_TO_GAME_CENTER = "IsConnectedToGameCenter";
    private const string HAS_FB_ERROR = "HasFBError";
    private const string HIGHEST_LOGIN_SAVED = "HighestLoginSaved";
    private const string REGULAR_SECRET_KEY = "RegularSecretKey";
    private const string REGULAR_USER_NAME = "RegularUserName";
    private const string LAST_PLAYER_NAME = "LastPlayerName";
    private const string LAST_PLAYER_CKID = "LastPlayerCKID";
    private const string LAST_SLOT_MACHINE_TOKEN_COUNT = "LastSlotMachineTokenCount";
    private const string PLAYER_IMAGE = "PlayerImage";
    private const string PLAYER_ISLAND_IMAGE = "PlayerIslandImage";
    private const string SECRET_KEYS_LOG = "SecretKeysLog";
    private const string FIRST_TIME_PRELOGIN_LANGUAGE = "FirstTimePreloginLanguage";
    private const string FIRST_TIME_SERVER_LANGUAGE = "FirstTimeServerLanguage";
    private const string SAVED_LANGUAGE = "SavedLanguage";
    private const string USING_PGS = "UsingPGS";
    private const string TEST_CLOUD_ANALYTICS_EVENT_CRASH = "TestCloudAnalyticsEventCrash";
    private const string FOURTH_SHIELD_ACTIVE_USER_CTRL = "FourthShieldActiveUserCtrl";

    /// <summary>
    /// Separates the keys in the saved log string; empty pieces are dropped when the log is read
    /// back.
    /// </summary>
    private const char SECRET_KEYS_SEPARATOR = ',';
    private const int MAX_SECRET_KEYS_IN_LOG = 10;
    #endregion

    /// <summary>
    /// Set once LoadPlayerPrefs has run; EnsureLoaded checks it so the flags are read from prefs
    /// only on first access, and later in-memory changes are not overwritten by a reload.
    /// </summary>
    private static bool _didLoad;
    private static bool _isConnectedToFacebook;
    private static bool _isConnectedRegular;
    private static bool _isConnectedToGameCenter;
    private static bool _hasFBError;

    #region Loading

    /// <summary>
    /// Reads the login state from the saved prefs.
    /// </summary>
    public static void LoadPlayerPrefs()
    {
        _isConnectedToFacebook = LoadBool(IS_CONNECTED_TO_FACEBOOK, false);
        _isConnectedRegular = LoadBool(IS_CONNECTED_REGULAR, false);
        _isConnectedToGameCenter = LoadBool(IS_CONNECTED_TO_GAME_CENTER, false);
        _hasFBError = LoadBool(HAS_FB_ERROR, false);
        _didLoad = true;
    }

    /// <summary>
    /// Every login property calls this first, so reading or setting a flag before an explicit
    /// LoadPlayerPrefs still starts from the saved values.
    /// </summary>
    private static void EnsureLoaded()
    {
        if (!_didLoad)
        {
            LoadPlayerPrefs();
        }
    }

    #endregion

    #region Login state

    /// <summary>
    /// The setter changes only the in-memory flag; nothing is written until SaveFacebookLoginState,
    /// so a caller must call it to keep the change across sessions.
    /// </summary>
    public static bool IsConnectedToFacebook
    {
        get { EnsureLoaded(); return _isConnectedToFacebook; }
        set { EnsureLoaded(); _isConnectedToFacebook = value; }
    }

    public static bool IsConnectedRegular
    {
        get { EnsureLoaded(); return _isConnectedRegular; }
        set
        {
            EnsureLoaded();
            _isConnectedRegular = value;
            JellySaveManager.SaveBool(IS_CONNECTED_REGULAR, value, true);
        }
    }

    public static bool IsConnectedToGameCenter
    {
        get { EnsureLoaded(); return _isConnectedToGameCenter; }
        set
        {
            EnsureLoaded();
            _isConnectedToGameCenter = value;
            JellySaveManager.SaveBool(IS_CONNECTED_TO_GAME_CENTER, value, true);
            // Only a sign-in can raise the highest login; setting false leaves the saved highest
            // login as it is.
            if (value)
            {
                SaveHighestLogin(SavedLoginType.GameCenter);
            }
        }
    }

    /// <summary>
    /// Like IsConnectedToFacebook, this is held in memory until SaveFacebookLoginState writes it.
    /// </summary>
    public static bool HasFBError
    {
        get { EnsureLoaded(); return _hasFBError; }
        set { EnsureLoaded(); _hasFBError = value; }
    }

    /// <summary>
    /// Saves the Facebook login state (IsConnectedToFacebook, HasFBError). A working Facebook login is the highest login;
    /// logging out of Facebook drops it.
    /// </summary>
    public static void SaveFacebookLoginState()
    {
        EnsureLoaded();
        JellySaveManager.SaveBool(IS_CONNECTED_TO_FACEBOOK, _isConnectedToFacebook);
        JellySaveManager.SaveBool(HAS_FB_ERROR, _hasFBError);

        // A Facebook login counts only without an error. For example, connected with HasFBError
        // true writes both flags but leaves the highest login unchanged.
        if (_isConnectedToFacebook && !_hasFBError)
        {
            SaveHighestLogin(SavedLoginType.Facebook);
        }
        else if (!_isConnectedToFacebook && HighestLoginSaved == SavedLoginType.Facebook)
        {
            // Falls back to Game Center if it is still connected, else None; it writes directly
            // because SaveHighestLogin can only raise the value.
            JellySaveManager.SaveInt(HIGHEST_LOGIN_SAVED, (int)(_isConnectedToGameCenter ? SavedLoginType.GameCenter : SavedLoginType.None));
        }

        JellySaveManager.CommitSaves();
    }

    /// <summary>
    /// The highest login (Game Center, then Facebook) the player has used on this device.
    /// </summary>
    public static SavedLoginType HighestLoginSaved
    {
        get { return (SavedLoginType)JellySaveManager.Load(HIGHEST_LOGIN_SAVED, (int)SavedLoginType.None); }
    }

    /// <summary>
    /// The rank of the highest saved login: -1 for none, higher for a stronger login.
    /// </summary>
    public static int HighestLoginRank
    {
        // Example: None (0) gives -1, GameCenter (1) gives 0, Facebook (2) gives 1.
        get { return (int)HighestLoginSaved - 1; }
    }

    private static void SaveHighestLogin(SavedLoginType loginType)
    {
        // Enum values compare as their ints, so a weaker or equal login never replaces a stronger
        // saved one.
        if (loginType > HighestLoginSaved)
        {
            JellySaveManager.SaveInt(HIGHEST_LOGIN_SAVED, (int)loginType, true);
        }
    }

    #endregion

    #region Player keys

    public static string RegularSecretKey
    {
        // Returns an empty string when nothing is saved, whereas LastPlayerName and LastPlayerCKID
        // return null, so callers must test each one accordingly.
        get { return JellySaveManager.Load(REGULAR_SECRET_KEY, string.Empty); }
        set { SaveOrDeleteString(REGULAR_SECRET_KEY, value); }
    }

    public static string RegularUserName
    {
        get { return JellySaveManager.Load(REGULAR_USER_NAME, string.Empty); }
        set { SaveOrDeleteString(REGULAR_USER_NAME, value); }
    }

    public static string LastPlayerName
    {
        get { return JellySaveManager.Load(LAST_PLAYER_NAME, (string)null); }
        set { SaveOrDeleteString(LAST_PLAYER_NAME, value); }
    }

    public static string LastPlayerCKID
    {
        get { return JellySaveManager.Load(LAST_PLAYER_CKID, (string)null); }
        set { SaveOrDeleteString(LAST_PLAYER_CKID, value); }
    }

    public static int LastSlotMachineTokenCount
    {
        get { return JellySaveManager.Load(LAST_SLOT_MACHINE_TOKEN_COUNT, 0); }
        set { JellySaveManager.SaveInt(LAST_SLOT_MACHINE_TOKEN_COUNT, value, true); }
    }

    /// <summary>
    /// Keeps the last secret keys used on this device (newest last), for support.
    /// </summary>
    public static void AddSecretKeyToLog(string secretKey)
    {
        if (string.IsNullOrEmpty(secretKey))
        {
            return;
        }

        // Rebuilds the list from the saved string, removes any earlier copy of this key and
        // appends it, so a repeated key moves to the end instead of appearing twice; the oldest
        // keys are then dropped until at most ten remain. Example: with the log "a,b", adding "a"
        // saves "b,a".
        var keys = new List<string>(JellySaveManager.Load(SECRET_KEYS_LOG, string.Empty).Split(new[] { SECRET_KEYS_SEPARATOR }, System.StringSplitOptions.RemoveEmptyEntries));
        keys.Remove(secretKey);
        keys.Add(secretKey);
        while (keys.Count > MAX_SECRET_KEYS_IN_LOG)
        {
            keys.RemoveAt(0);
        }

        JellySaveManager.SaveString(SECRET_KEYS_LOG, string.Join(SECRET_KEYS_SEPARATOR.ToString(), keys.ToArray()), true);
    }

    #endregion

    #region Player images

    public static void StorePlayerImage(Player playerImage)
    {
        JellySaveManager.SaveObject(PLAYER_IMAGE, playerImage, true);
    }

    public static Player LoadPlayerImage()
    {
        // Returns null when no image has been stored.
        return JellySaveManager.Load<Player>(PLAYER_IMAGE, null);
    }

    public static void StorePlayerIslandImage(PlayerIsland islandImage)
    {
        JellySaveManager.SaveObject(PLAYER_ISLAND_IMAGE, islandImage, true);
    }

    public static PlayerIsland LoadPlayerIslandImage()
    {
        return JellySaveManager.Load<PlayerIsland>(PLAYER_ISLAND_IMAGE, null);
    }

    #endregion

    #region Language

    public static bool FirstTimePreloginLanguage
    {
        // Defaults to true, so a device with no saved value counts as the first time until the
        // setter stores false.
        get { return LoadBool(FIRST_TIME_PRELOGIN_LANGUAGE, true); }
        set { JellySaveManager.SaveBool(FIRST_TIME_PRELOGIN_LANGUAGE, value, true); }
    }

    public static bool FirstTimeServerLanguage
    {
        get { return LoadBool(FIRST_TIME_SERVER_LANGUAGE, true); }
        set { JellySaveManager.SaveBool(FIRST_TIME_SERVER_LANGUAGE, value, true); }
    }

    /// <summary>
    /// The language code the player plays in (set by the language manager).
    /// </summary>
    public static string SavedLanguage
    {
        get { return JellySaveManager.Load(SAVED_LANGUAGE, string.Empty); }
        set { SaveOrDeleteString(SAVED_LANGUAGE, value); }
    }

    #endregion

    #region Device settings

    /// <summary>
    /// Whether the game signs in to Game Center / Google Play Games: always on iOS; on Android once the player asked for it.
    /// </summary>
    public static bool IsUsingPGS()
    {
        // On iOS the saved value is ignored and the result is true; SetUsingPGS still stores its
        // value, but it only matters on other platforms.
        return Application.platform == RuntimePlatform.IPhonePlayer || LoadBool(USING_PGS, false);
    }

    public static void SetUsingPGS(bool isUsingPGS)
    {
        JellySaveManager.SaveBool(USING_PGS, isUsingPGS, true);
    }

    /// <summary>
    /// Development setting: send the cloud analytics events through the crashing debug sender.
    /// </summary>
    public static bool IsTestCloudAnalyticsEventCrash
    {
        get { return LoadBool(TEST_CLOUD_ANALYTICS_EVENT_CRASH, false); }
        set { JellySaveManager.SaveBool(TEST_CLOUD_ANALYTICS_EVENT_CRASH, value, true); }
    }

    /// <summary>
    /// Whether the player lets the "send a fourth shield" tab show (on unless turned off).
    /// </summary>
    public static bool GetFourthShieldActiveUserCtrl()
    {
        return LoadBool(FOURTH_SHIELD_ACTIVE_USER_CTRL, true);
    }

    #endregion

    #region Helpers

    private static bool LoadBool(string key, bool defaultValue)
    {
        // Bools are stored as ints: any nonzero value reads as true, and the default is passed as
        // 1 or 0.
        return JellySaveManager.Load(key, defaultValue ? 1 : 0) != 0;
    }

    private static void SaveOrDeleteString(string key, string value)
    {
        // Null or empty deletes the key rather than saving an empty value, so the getter then
        // returns its own default.
        if (string.IsNullOrEmpty(value))
        {
            JellySaveManager.DeleteKey(key, true);
        }
        else
        {
            JellySaveManager.SaveString(key, value, true);
        }
    }

    #endregion
}
