using UnityEngine;

/// <summary>
/// Signs the player in to Game Center / Google Play Games. This platform has no such service:
/// initialization finishes at once and no player is signed in (no Game Center id is sent at login).
/// </summary>
public static class GameCenterManager
{
    private const int PRELOADER_SCENE_INDEX = 1;

    private static string _authenticatedUserId;

    /// <summary>
    /// Set when the player asked for the Google Play sign-in (settings menu): the game keeps signing in from then on.
    /// </summary>
    public static bool DidInitiateGooglePlayLogin { get; set; }

    public static bool DidFinishInit { get; private set; }

    public static bool IsUserAuthenticated { get; private set; }

    public static void Initialize()
    {
        if (DidInitiateGooglePlayLogin)
        {
            SaveManager.SetUsingPGS(true);
        }

        Debugger.Log("GameCenterManager: no game services on this platform, no player signed in");
        OnAuthenticationFinished(false, null);
    }

    private static void OnAuthenticationFinished(bool isAuthenticated, string userId)
    {
        IsUserAuthenticated = isAuthenticated;
        _authenticatedUserId = isAuthenticated ? userId : null;

        if (isAuthenticated)
        {
            SaveManager.IsConnectedToGameCenter = true;
        }

        DidFinishInit = true;
    }

    /// <summary>
    /// The signed-in player's id, or null.
    /// </summary>
    public static string GetUserID()
    {
        return IsUserAuthenticated ? _authenticatedUserId : null;
    }

    /// <summary>
    /// On resume: when the game was logged in through Game Center and the signed-in player is gone, log in again.
    /// </summary>
    public static void CheckForRelogin()
    {
        if (SaveManager.IsConnectedToGameCenter && !IsUserAuthenticated)
        {
            Debugger.Log("GameCenterManager: the Game Center player signed out, logging in again");
            SaveManager.IsConnectedToGameCenter = false;
            Application.LoadLevel(PRELOADER_SCENE_INDEX);
        }
    }

    public static void OpenAchievementsPage()
    {
        if (!IsUserAuthenticated)
        {
            Debugger.Log("GameCenterManager: can't open achievements, no player signed in", Debugger.LogLevelType.Warn);
            return;
        }

        Debugger.Log("GameCenterManager: opening achievements");
    }
}
