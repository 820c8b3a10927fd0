/*
 * Pre-purchase data with no content. The manager passes the shared EmptyData instance when no
 * pre-purchase handler is set.
 */
namespace JellyTools.Billing.PrePurchase.Data
{
    public class EmptyPrePurchaseData : AbstructPrePurchaseData
    {
        public static readonly EmptyPrePurchaseData EmptyData = new EmptyPrePurchaseData();
    }
}
