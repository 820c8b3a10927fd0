/// <summary>
/// A chest the player received, as logged to analytics (AnalyticsManager.LogReceivedChest).
/// </summary>
public class RecivedChest
{
    public AnalyticsManager.PrizeType PrizeType;
    public long PrizeAmount;
    public int ChestID;
    public AnalyticsManager.ChestType ChestType;
    public long ChestPrice;
    public AnalyticsManager.ChestTrigger ChestTrigger;
    public string AvatarName;
    public bool IsAvatarDuplicate;
    public long AvatarCreditsGained;
    public long AvatarCreditsClaimed;
    public long TotalAvatarCredits;
}
