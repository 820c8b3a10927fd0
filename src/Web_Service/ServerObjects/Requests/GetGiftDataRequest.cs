/*
 * Gift data request that carries only the base player credentials and adds no fields of its own.
 */
using Assets.Scripts.Web_Service.ServerObjects.Requests;

namespace Web_Service.ServerObjects.Requests
{
    // [0284] to get gift box info
    public class GetGiftDataRequest : BasePlayerRequest
    {
        public GetGiftDataRequest(string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
        }
    }
}
