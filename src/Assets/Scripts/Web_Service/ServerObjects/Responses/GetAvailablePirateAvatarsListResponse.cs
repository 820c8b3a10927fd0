/*
 * Response with UserPirateAvatar entries, chest button data, two flags and a credit amount, on top
 * of BaseServerResponse fields.
 */
using PirateKings.Game.MyPirateAvatar.Response;

namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class GetAvailablePirateAvatarsListResponse : BaseServerResponse
	{
		public UserPirateAvatar[]  Avatars;
		public BuyChestButton BuyChestButton;
		public bool        HasAllPirates;
		public bool        CanBuyChest;
		public long        PirateCreditsAmount;
	}
}
