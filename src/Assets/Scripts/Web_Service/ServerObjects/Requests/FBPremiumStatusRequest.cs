/*
 * Request that holds a purchase id beside the base player credentials and adds nothing else.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class FBPremiumStatusRequest : BasePlayerRequest
    {
        public string PurchaseId;

        public FBPremiumStatusRequest(string secretKey, string sessionToken, string businessToken, string purchaseId)
            : base(secretKey, sessionToken, businessToken)
        {
            PurchaseId = purchaseId;
        }
    }
}
