/*
 * Lookup request that carries a player code string beside the base player credentials.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    public class GetPlayerByCodeRequest : BasePlayerRequest
    {
        public string PlayerCode;

        public GetPlayerByCodeRequest(string secretKey, string sessionToken, string businessToken, string playerCode)
            : base(secretKey, sessionToken, businessToken)
        {
            PlayerCode = playerCode;
        }
    }
}
