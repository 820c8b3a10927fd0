/*
 * Gift claim request that holds a gift id; the id comes first in the constructor, before the three
 * credentials.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    // [0144]
    public class ClaimGiftRequest : BasePlayerRequest
    {
        public string GiftId;

        public ClaimGiftRequest(string giftId, string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
            GiftId = giftId;
        }
    }
}
