/*
 * Response with a claimed GiftId; ToString appends a heading and the id after the base dump, with
 * no trailing newline.
 */
using PirateKings.Assets.Scripts.Web_Service;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class ClaimGiftResponse : BaseServerResponse
	{
        public string GiftId;

		public override string ToString() {
			return base.ToString() + string.Format("ClaimGiftResponse:" +
			                                       "\nGiftId = {0}",
			                                       GiftId);
		}
	}
}
