/*
 * Carries only the base player credentials and has no filter field of its own.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class GetTournamentsRequest : BasePlayerRequest
    {
        public GetTournamentsRequest(string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
        }
    }
}
