/*
 * Simulates a store inside the process. Initialization succeeds immediately, and each requested id
 * becomes fake product details. A purchase at once reports PurchaseSuccessful with fixed receipt
 * strings. A success consume reports PurchaseConsumeSuccess, and a failure consume or restore does
 * nothing. Through BillingManager, a purchase therefore runs PurchaseStart, PurchaseSuccessful,
 * verification, and then consume success, all within one PurchaseProduct call when the verifier
 * answers synchronously.
 */
using System;
using System.Collections.Generic;
using JellyTools.Billing.BillingEventArgs;
using JellyTools.Billing.Engines.Interfaces;
using JellyTools.Billing.Misc;
using JellyTools.Billing.PrePurchase.Data;
using JellyTools.Billing.ProductObject;
using JellyTools.Extensions;

namespace JellyTools.Billing.Engines.EditorEngine
{
    public class EditorBillingEngine : IBillingEngine
    {
        public EditorBillingEngine()
        {
        }

        #region Implementation of IBillingEngine

        public event Action<ProductListUpdatedEventArgs> ProductListUpdatedEvent;
        public event Action<PurchaseProgressEventArgs> PurchaseProgressEvent;

        public void Initialize(Action<InitializationCompleteEventArgs> initCompleteCallback)
        {
            initCompleteCallback(new InitializationCompleteEventArgs(true, string.Empty));
        }

        public void Uninitialize()
        {
        }

        public void UpdateProductsList(List<string> productIds)
        {
			var details = new List<StoreProductDetails>();
			// productIds must not be null. An empty list produces a successful update with no
			// products.
			foreach (var productId in productIds)
			{
				var storeProductDetail = StoreProductDetails.CreateFakeProductDetails(productId);
				details.Add(storeProductDetail);
			}
			ProductListUpdatedEvent.SafeInvoke(new ProductListUpdatedEventArgs(true, null, details, string.Empty));
        }

        public void PurchaseProduct(PurchaseRequest purchaseRequest, AbstructPrePurchaseData prePurchaseData)
        {
            // Fixed strings fill the transaction id, receipt signature and receipt data, and the
            // request's extra data is carried into the transaction.
            var transaction = new TransactionProduct(purchaseRequest.ProductId, "Editor", 
                "EditorReceiptSignature", "EditorReceiptData", purchaseRequest.ExtraData);
            PurchaseProgressEvent.SafeInvoke(new PurchaseProgressEventArgs(PurchaseProgressStateType.PurchaseSuccessful, transaction, string.Empty));
        }

        public void ConsumeProductOnSuccess(TransactionProduct transactionProduct)
        {
            // The same transaction the manager passed in is reported back, which ends the purchase
            // flow in this engine.
            PurchaseProgressEvent.SafeInvoke(new PurchaseProgressEventArgs(PurchaseProgressStateType.PurchaseConsumeSuccess, transactionProduct, string.Empty));
        }

        // ReSharper disable once UnusedParameter.Global
        public void ConsumeProductOnFailure(TransactionProduct transactionProduct)
        {
        }

        public void RestorePurchasedProducts()
        {

        }

        #endregion
    }
}
