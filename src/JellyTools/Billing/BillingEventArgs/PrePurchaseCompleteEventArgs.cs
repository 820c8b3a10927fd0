using JellyTools.Billing.PrePurchase.Data;

namespace JellyTools.Billing.BillingEventArgs
{
    /// <summary>
    ///     The data a pre purchase flow hands to the purchase that follows it.
    /// </summary>
    public class PrePurchaseCompleteEventArgs
    {
        public PrePurchaseCompleteEventArgs(AbstructPrePurchaseData prePurchaseData)
        {
            PrePurchaseData = prePurchaseData;
        }

        public AbstructPrePurchaseData PrePurchaseData { get; private set; }
    }
}
