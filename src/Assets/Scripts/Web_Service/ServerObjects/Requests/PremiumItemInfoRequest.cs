/*
 * Request that carries one premium item id beside the base player credentials; the id is copied
 * unchanged.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class PremiumItemInfoRequest : BasePlayerRequest
    {
        public string ItemId;

        public PremiumItemInfoRequest(string secretKey, string sessionToken, string businessToken, string itemId)
            : base(secretKey, sessionToken, businessToken)
        {
            ItemId = itemId;
        }
    }
}
