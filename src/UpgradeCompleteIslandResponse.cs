/// <summary>
/// Response adding CurrentBucketCashAmount, a long, to the base fields.
/// </summary>
public class UpgradeCompleteIslandResponse : BaseServerResponse
{
	public long CurrentBucketCashAmount;
}
