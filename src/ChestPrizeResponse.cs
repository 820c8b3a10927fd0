/*
 * Prize record not derived from BaseServerResponse; Amount is nullable, and BuyChestResponse nests
 * an avatar purchase.
 */
using Assets.Scripts.Web_Service.ServerObjects.Responses;

public class ChestPrizeResponse
{
	public int      PrizeType { get; set; }
	public long?    Amount { get; set; }
	public BuyPirateAvatarResponse BuyChestResponse { get; set; }
	public long     TotalReceived;
}
