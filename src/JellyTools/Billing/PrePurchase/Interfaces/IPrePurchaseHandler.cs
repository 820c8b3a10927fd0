using System;
using JellyTools.Billing.BillingEventArgs;

namespace JellyTools.Billing.PrePurchase.Interfaces
{
    /// <summary>
    ///     A step run before a purchase (e.g. a server call) whose data the purchase carries.
    /// </summary>
    public interface IPrePurchaseHandler
    {
        void StartPrePurchaseFlow(Action<PrePurchaseCompleteEventArgs> prePurchaseCompleteCallback);
    }
}
