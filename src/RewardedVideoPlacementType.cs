/// <summary>
/// Where a rewarded video was offered (VideoBonusClaimRequest.PlacementType).
/// </summary>
public enum RewardedVideoPlacementType
{
    MainscreenRV,
    OutOfSpinsRV,
    DoubleHitPowerupRV
}
