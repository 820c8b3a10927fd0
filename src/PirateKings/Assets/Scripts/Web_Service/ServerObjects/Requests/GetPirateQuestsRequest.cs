/*
 * Carries only the base player credentials, which the constructor passes through, and adds no
 * fields.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class GetPirateQuestsRequest : BasePlayerRequest
    {
        public GetPirateQuestsRequest(string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
        }
    }
}
