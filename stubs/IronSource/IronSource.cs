// Stand-in for the IronSource SDK's IronSource (the rewarded-video ad service): init does nothing and no video is
// available unless a test's own call offers one (VideoAvailable); asking to show one fails at once through
// IronSourceEvents.onRewardedVideoAdShowFailedEvent.
public class IronSource
{
    private static readonly IronSource AgentInstance = new IronSource();

    public static IronSource Agent
    {
        get { return AgentInstance; }
    }

    public void init(string appKey)
    {
    }

    public void setUserId(string userId)
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    /// <summary>A test's own call: the service says a video is available (showing it still fails).</summary>
    public static bool VideoAvailable { get; set; }

    public bool isRewardedVideoAvailable()
    {
        return VideoAvailable;
    }

    public void showRewardedVideo()
    {
        IronSourceEvents.RaiseRewardedVideoAdShowFailed(new IronSourceError(509, "No ads to show"));
    }

    public void showRewardedVideo(string placementName)
    {
        showRewardedVideo();
    }
}
