// Stand-in for the IronSource SDK's IronSourceEvents: the rewarded-video events. With no video ever available, only a
// request to show one raises anything (onRewardedVideoAdShowFailedEvent).
using System;

public static class IronSourceEvents
{
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void RaiseRewardedVideoAdShowFailed(IronSourceError error)
    {
        var handler = onRewardedVideoAdShowFailedEvent;
        if (handler != null)
        {
            handler(error);
        }
    }
}
