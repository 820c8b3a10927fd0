namespace JellyTools.FacebookAdvanced.Configuration
{
    /// <summary>
    /// Facebook settings of the build (the app id comes from the Facebook SDK's own settings).
    /// </summary>
    public class FacebookConfiguration
    {
    }
}
