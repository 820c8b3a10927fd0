/*
 * Declares the contract a billing manager drives a store through: a callback for initialization,
 * and two events for product lists and purchase steps.
 */
using System;
using System.Collections.Generic;
using JellyTools.Billing.BillingEventArgs;
using JellyTools.Billing.Misc;
using JellyTools.Billing.PrePurchase.Data;
using JellyTools.Billing.ProductObject;

namespace JellyTools.Billing.Engines.Interfaces
{
    /// <summary>
    ///     A store the billing manager buys through (the platform's app store, the editor, or none).
    /// </summary>
    public interface IBillingEngine
    {
        /// <summary>
        /// Raised with the store's product details and any unconsumed owned purchases, in answer to
        /// UpdateProductsList.
        /// </summary>
        event Action<ProductListUpdatedEventArgs> ProductListUpdatedEvent;
        /// <summary>
        /// Every purchase step is reported here, including the consume steps that follow
        /// ConsumeProductOnSuccess.
        /// </summary>
        event Action<PurchaseProgressEventArgs> PurchaseProgressEvent;

        /// <summary>
        /// Initialization answers through its callback rather than a return value, so the caller
        /// must wait for it before using the engine.
        /// </summary>
        void Initialize(Action<InitializationCompleteEventArgs> initCompleteCallback);
        void Uninitialize();
        void UpdateProductsList(List<string> productIds);
        /// <summary>
        /// The pre purchase data is the data a pre purchase flow produced, and it is passed along
        /// with the request.
        /// </summary>
        void PurchaseProduct(PurchaseRequest purchaseRequest, AbstructPrePurchaseData prePurchaseData);
        /// <summary>
        /// Called after the purchase is handled, to finish the transaction with the store.
        /// </summary>
        void ConsumeProductOnSuccess(TransactionProduct transactionProduct);
        void ConsumeProductOnFailure(TransactionProduct transactionProduct);
        void RestorePurchasedProducts();
    }
}
