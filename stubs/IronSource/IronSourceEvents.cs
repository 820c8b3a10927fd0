// Stand-in for the IronSource SDK's IronSourceEvents: the rewarded-video events. A request to show a video raises
// onRewardedVideoAdShowFailedEvent, or, when the stand-in has one, the opened, rewarded and closed events.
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

    internal static void RaiseRewardedVideoWatched(IronSourcePlacement placement)
    {
        if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent();
        if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
        if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
    }
}
