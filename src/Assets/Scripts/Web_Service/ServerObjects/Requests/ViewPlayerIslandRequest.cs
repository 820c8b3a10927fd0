/*
 * Request object that forwards the three tokens to BasePlayerRequest; the constructor's
 * playerSecretKey argument is stored in PlayerId.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class ViewPlayerIslandRequest : BasePlayerRequest
    {
        public string PlayerId;

        public ViewPlayerIslandRequest(string secretKey, string sessionToken, string businessToken, string playerSecretKey)
            : base(secretKey, sessionToken, businessToken)
        {
            PlayerId = playerSecretKey;
        }
    }
}
