// Stand-in for the IronSource SDK's IronSource (the rewarded-video ad service): init does nothing and no video is
// available unless HasVideo is set (the host's --videos, or a test); asking to show one fails at once through
// IronSourceEvents.onRewardedVideoAdShowFailedEvent, or, with a video, plays it to its end (opened, rewarded, closed).
public class IronSource
{
    /// <summary>A video is there to show, and is watched to its end (the host's --videos).</summary>
    public static bool HasVideo { get; set; }

    private static readonly IronSource AgentInstance = new IronSource();

    public static IronSource Agent
    {
        get { return AgentInstance; }
    }

    public void init(string appKey)
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return HasVideo;
    }

    public void showRewardedVideo()
    {
        IronSourceEvents.RaiseRewardedVideoAdShowFailed(new IronSourceError(509, "No ads to show"));
    }

    public void showRewardedVideo(string placementName)
    {
        if (!HasVideo)
        {
            showRewardedVideo();
            return;
        }

        IronSourceEvents.RaiseRewardedVideoWatched(new IronSourcePlacement(placementName, "Reward", 1));
    }
}
