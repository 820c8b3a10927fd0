/// <summary>
/// Response carrying ClaimAmount and NewBucketAmount as longs beside the base fields.
/// </summary>
public class ClaimCompleteIslandsBucketResponse : BaseServerResponse
{
	public long ClaimAmount;
	public long NewBucketAmount;
}
