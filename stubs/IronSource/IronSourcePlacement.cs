// Stand-in for the IronSource SDK's IronSourcePlacement: the placement (and its reward) of a rewarded video, made
// by the stand-in when it plays a video to its end.
public class IronSourcePlacement
{
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        PlacementName = placementName;
        RewardName = rewardName;
        RewardAmount = rewardAmount;
    }

    public string PlacementName { get; private set; }

    public string RewardName { get; private set; }

    public int RewardAmount { get; private set; }
}
