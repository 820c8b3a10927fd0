/// <summary>
/// Adds a byte bonus count, a ChestPrizeResponse prize, the ad provider, a watch total and an int
/// placement.
/// </summary>
public class VideoBonusClaimResponse : BaseServerResponse
{
	public byte		    	RemainingVideoBonuses;
	public ChestPrizeResponse  	Prize;
    public string               AdProvider;
    public int                  TotalVideosWatched;
    public int                  PlacementType;
}
