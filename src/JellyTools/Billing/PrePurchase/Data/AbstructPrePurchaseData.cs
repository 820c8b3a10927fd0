/*
 * Base type for the data a pre-purchase flow passes to an engine's purchase call. It has no
 * members of its own.
 */
namespace JellyTools.Billing.PrePurchase.Data
{
    public abstract class AbstructPrePurchaseData
    {
        protected AbstructPrePurchaseData()
        {
        }
    }
}
