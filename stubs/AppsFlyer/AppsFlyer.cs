// Stand-in for the AppsFlyer Unity SDK's AppsFlyer (install attribution and event tracking): setup calls do nothing,
// events are dropped (nothing is recorded or sent) and no attribution callback ever comes. With no SDK running there
// is no AppsFlyer id: getAppsFlyerId gives an empty string.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appId)
    {
    }

    public static void setCustomerUserID(string id)
    {
    }

    public static void trackAppLaunch()
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }

    public static string getAppsFlyerId()
    {
        return string.Empty;
    }
}
