namespace JellyTools.Appsflyer.Configuration
{
    /// <summary>
    /// AppsFlyer settings of the build (the dev key is the build's AppsFlyerId).
    /// </summary>
    public class AppsflyerConfiguration
    {
    }
}
