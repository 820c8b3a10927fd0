/*
 * Carries only the base player credentials and has no language field of its own.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    public class GetLanguageRequest : BasePlayerRequest
    {
        public GetLanguageRequest(string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
        }
    }
}
