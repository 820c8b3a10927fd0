using Assets.Scripts.Web_Service.ServerObjects.Requests;

namespace Web_Service.ServerObjects.Requests
{
    // [0306]
    // gifts = free spins and free pirate
    // to get the new gifting system gifts
    public class GetGiftsRequest : BasePlayerRequest
    {
        /// <summary>
        /// Sends only the player keys; this is separate from GetGiftDataRequest, which covers gift
        /// boxes.
        /// </summary>
        public GetGiftsRequest(string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
        }
    }
}
