namespace JellyTools.FacebookConnector.Utils
{
    /// <summary>
    /// The Facebook connector's settings as the bootstrapper may bind them; the game reads its Facebook settings from
    /// the SDK (FacebookSettings.AppId) and the configuration, so nothing is read from it here.
    /// </summary>
    public interface IJellyFacebookSettings
    {
    }
}
