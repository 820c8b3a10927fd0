/// <summary>
/// Keeps the response of the last successful login to the game server, so the game scenes
/// (which are loaded after the preloader) can read the player's data.
/// </summary>
public static class LoginResponseContainer
{
    /// <summary>
    /// The login response of the current session; null until the player is logged in.
    /// </summary>
    public static LoginResponse LoginResponse { get; set; }

    /// <summary>
    /// True while news received at login are waiting to be shown.
    /// </summary>
    public static bool AreNewsQueued { get; set; }
}
