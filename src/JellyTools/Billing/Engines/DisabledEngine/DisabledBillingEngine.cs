/*
 * Implements the billing engine interface while doing nothing. It logs a warning when created,
 * reports successful initialization at once, and answers every product-list request with an empty
 * list. Purchase, consume and restore calls are ignored. Used with BillingManager, initialization
 * succeeds, but every purchase then fails validation because no products are available.
 */
using System;
using JellyTools.Billing.BillingEventArgs;
using JellyTools.Billing.Engines.Interfaces;
using JellyTools.Billing.Misc;
using JellyTools.Billing.PrePurchase.Data;
using JellyTools.Billing.ProductObject;
using JellyTools.Extensions;
using UnityEngine;
using System.Collections.Generic;

namespace JellyTools.Billing.Engines.DisabledEngine
{
    public class DisabledBillingEngine : IBillingEngine
    {
        public DisabledBillingEngine()
        {
            Debug.LogWarning("BillingEngine service is disabled");
        }

        #region Implementation of IBillingEngine

        public event Action<ProductListUpdatedEventArgs> ProductListUpdatedEvent;
        public event Action<PurchaseProgressEventArgs> PurchaseProgressEvent;

        public void Initialize(Action<InitializationCompleteEventArgs> initCompleteCallback)
        {
            // The callback is invoked inside Initialize, before it returns.
            initCompleteCallback(new InitializationCompleteEventArgs(true, string.Empty));
        }

        public void Uninitialize()
        {
            
        }

        public void UpdateProductsList(List<string> productIds)
        {
            var details = new List<StoreProductDetails>();
            // The requested ids are ignored, and the update is reported as successful with an
            // empty product list.
            ProductListUpdatedEvent.SafeInvoke(new ProductListUpdatedEventArgs(true, null, details, string.Empty));
        }

        /// <summary>
        /// No progress event is raised, so a purchase started through the manager stops after
        /// PurchaseStart.
        /// </summary>
        public void PurchaseProduct(PurchaseRequest purchaseRequest, AbstructPrePurchaseData prePurchaseData)
        {
        }

        public void ConsumeProductOnSuccess(TransactionProduct transactionProduct)
        {
        }

        public void ConsumeProductOnFailure(TransactionProduct transactionProduct)
        {
        }

        public void RestorePurchasedProducts()
        {
        }

        #endregion
    }
}
