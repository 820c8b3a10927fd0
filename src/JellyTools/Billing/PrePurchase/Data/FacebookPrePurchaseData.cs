/*
 * Pre-purchase data carrying an item URL format string and a request id, both set at construction
 * and read-only afterwards.
 */
namespace JellyTools.Billing.PrePurchase.Data
{
    public class FacebookPrePurchaseData : AbstructPrePurchaseData
    {
        public FacebookPrePurchaseData(string itemUrlFormat, string requestId)
        {
            ItemUrlFormat = itemUrlFormat;
            RequestId = requestId;
        }

        public string ItemUrlFormat { get; private set; }
        public string RequestId { get; private set; }
    }
}
