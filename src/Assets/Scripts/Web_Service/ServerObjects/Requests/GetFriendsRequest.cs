/*
 * Friends query that carries a long epoch timestamp beside the base player credentials.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    public class GetFriendsRequest : BasePlayerRequest
    {
        // EPOCH timestamp
        // see: http://www.epochconverter.com/
        public long EpochTimeStamp;

        /// <summary>
        /// The unixTimeStamp argument is stored in EpochTimeStamp unchanged; no unit conversion
        /// happens here.
        /// </summary>
        public GetFriendsRequest(string secretKey, string sessionToken, string businessToken, long unixTimeStamp) : base(secretKey, sessionToken, businessToken)
        {
            this.EpochTimeStamp = unixTimeStamp;
        }
    }
}
