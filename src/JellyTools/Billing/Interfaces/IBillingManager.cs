/*
 * Declares the billing facade the game uses: it initializes over a chosen engine, forwards product
 * list and purchase progress events, and starts purchases.
 */
using System;
using System.Collections.Generic;
using JellyTools.Billing.BillingEventArgs;
using JellyTools.Billing.Engines.Interfaces;
using JellyTools.Billing.Misc;
using JellyTools.Billing.PrePurchase.Interfaces;

namespace JellyTools.Billing.Interfaces
{
    /// <summary>
    ///     In-app billing: initialization over a billing engine, the store's product list and purchases.
    /// </summary>
    public interface IBillingManager
    {
        /// <summary>
        /// Raised with the results of UpdateProductList.
        /// </summary>
        event Action<ProductListUpdatedEventArgs> ProductListUpdatedEvent;
        /// <summary>
        /// Despite its name, it carries the purchase steps as PurchaseProgressEventArgs.
        /// </summary>
        event Action<PurchaseProgressEventArgs> ProductProgressUpdatedEvent;

        bool IsBillingInitialized { get; }

        /// <summary>
        /// The pre purchase handler is optional (null by default), and the init timeout defaults to
        /// five seconds.
        /// </summary>
        void Initialize(Action<InitializationCompleteEventArgs> initCompleteCallback, IBillingEngine billingEngine,
            IPrePurchaseHandler purchaseHandler = null, float initTimeoutSecs = 5.0f);

        /// <summary>
        /// The second list marks the ids among the products that are non-consumable.
        /// </summary>
        void UpdateProductList(List<string> productIds, List<string> nonconsumableProductIds);

        /// <summary>
        /// A purchase needs the manager to be initialized first, as IsBillingInitialized reports.
        /// </summary>
        void PurchaseProduct(PurchaseRequest purchaseRequest);
    }
}
