/*
 * Request object that forwards the three tokens to BasePlayerRequest and keeps the given news
 * index as a string.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class ViewNewsIslandRequest : BasePlayerRequest
    {
        public string NewsIndex;

        public ViewNewsIslandRequest(string secretKey, string sessionToken, string businessToken, string newsIndex)
            : base(secretKey, sessionToken, businessToken)
        {
            NewsIndex = newsIndex;
        }
    }
}
