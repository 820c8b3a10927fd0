/*
 * Request object that forwards the three tokens to BasePlayerRequest and keeps the given revenge
 * index as an unparsed string.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class ViewRevengeIslandRequest : BasePlayerRequest
    {
        public string RevengeIndex;

        public ViewRevengeIslandRequest(string secretKey, string sessionToken, string businessToken, string revengeIndex)
            : base(secretKey, sessionToken, businessToken)
        {
            RevengeIndex = revengeIndex;
        }
    }
}
