// Stand-in for the IronSource SDK's IronSourcePlacement: the placement (and its reward) of a rewarded video. The
// stand-in never shows a video, so none is ever made by it.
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
