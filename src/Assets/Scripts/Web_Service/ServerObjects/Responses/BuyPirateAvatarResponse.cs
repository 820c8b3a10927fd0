/*
 * Response data for an avatar purchase, built on BaseServerResponse so the error code and player
 * state come with it; the fields are plain values with no logic tying them together.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class BuyPirateAvatarResponse : BaseServerResponse
	{
        public bool                      IsNew;
		public string                    Level;
		public string                    PirateAvatar;
		public string                    DuplicateAvatarId;
		public int                       Version;
		public int                       ChestID;
        public bool                      HasAllPirates;
		public long                      TotalPirateCredits;
		public long 					 PirateCreditsAmount;
		public long				         CreditAdded;
		public PirateAvatarChestOrigin   Origin;
    }
}
