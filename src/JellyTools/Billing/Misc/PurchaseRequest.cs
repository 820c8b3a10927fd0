/*
 * Holds the product id to buy and optional caller data, both fixed at construction. The manager
 * and engines carry the extra data into the transactions they build.
 */
namespace JellyTools.Billing.Misc
{
    public class PurchaseRequest
    {
        public PurchaseRequest(string productId, string extraData)
        {
            ExtraData = extraData;
            ProductId = productId;
        }

        public string ProductId { get; private set; }
        public string ExtraData { get; private set; }
    }
}
