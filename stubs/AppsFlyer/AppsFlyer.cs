// Stand-in for the AppsFlyer Unity SDK's AppsFlyer (install attribution and event tracking): setup calls do nothing,
// events are dropped (nothing is recorded or sent). Asked for the conversion data, it hands an organic install's
// (this device installed the game from the store, no campaign) to the receiver. With no SDK running there is no
// AppsFlyer id: getAppsFlyerId gives an empty string.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appId)
    {
    }

    public static void trackAppLaunch()
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }

    /// <summary>The install's conversion data goes to the receiver (onConversionDataSuccess): an organic install.</summary>
    public static void getConversionData(IAppsFlyerConversionData receiver)
    {
        receiver.onConversionDataSuccess("{\"af_status\":\"Organic\",\"af_message\":\"organic install\",\"is_first_launch\":true}");
    }

    public static string getAppsFlyerId()
    {
        return string.Empty;
    }
}
