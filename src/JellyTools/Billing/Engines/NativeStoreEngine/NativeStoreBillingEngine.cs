/*
 * Implements the billing engine with no store calls at all. Every answer is raised synchronously,
 * inside the call that asks for it, so a subscriber runs before that call returns. The static
 * AnswersPaid flag decides each purchase: while it is off the purchase is reported canceled, and
 * while it is on the purchase is reported paid with a generated transaction id and receipt. Events
 * reach only the handlers attached before a call, and Uninitialize drops all of them.
 */
using System;
using System.Collections.Generic;
using JellyTools.Billing.BillingEventArgs;
using JellyTools.Billing.Engines.Interfaces;
using JellyTools.Billing.Misc;
using JellyTools.Billing.PrePurchase.Data;
using JellyTools.Billing.ProductObject;
using JellyTools.Extensions;

namespace JellyTools.Billing.Engines.NativeStoreEngine
{
    /// <summary>
    ///     The platform's app store engine. No app store is reachable here, so it is a plain stand-in: it sells the
    ///     requested products and answers every purchase unpaid (canceled by the user). Only a test may set
    ///     <see cref="AnswersPaid"/> to have the store answer paid with a receipt, which the game still has to verify.
    /// </summary>
    public class NativeStoreBillingEngine : IBillingEngine
    {
        /// <summary>
        /// Sent as the error text of every canceled purchase.
        /// </summary>
        private const string PurchaseCanceledMsg = "Purchase canceled by the user";
        /// <summary>
        /// Written into the receipt's "store" field and used as the prefix of the signature.
        /// </summary>
        private const string StoreName = "NativeStore";

        /// <summary>
        ///     Set only by tests: the store answers paid instead of canceled.
        /// </summary>
        public static bool AnswersPaid { get; set; }

        #region Implementation of IBillingEngine

        public event Action<ProductListUpdatedEventArgs> ProductListUpdatedEvent;
        public event Action<PurchaseProgressEventArgs> PurchaseProgressEvent;

        /// <summary>
        /// Reports success at once with an empty error, so a caller's init timeout never runs out
        /// here.
        /// </summary>
        public void Initialize(Action<InitializationCompleteEventArgs> initCompleteCallback)
        {
            Debugger.Log("<BILLING> Native store engine initialized <BILLING>");
            initCompleteCallback.SafeInvoke(new InitializationCompleteEventArgs(true, string.Empty));
        }

        /// <summary>
        /// Dropping every subscriber means later events from this engine reach no one until
        /// handlers attach again.
        /// </summary>
        public void Uninitialize()
        {
            ProductListUpdatedEvent = null;
            PurchaseProgressEvent = null;
        }

        /// <summary>
        /// Each requested id is answered with made-up details, so every product asked for is
        /// reported as on sale.
        /// </summary>
        public void UpdateProductsList(List<string> productIds)
        {
            var details = new List<StoreProductDetails>();
            // A null id list gives an empty but successful update rather than an error.
            if (productIds != null)
            {
                foreach (var productId in productIds)
                {
                    details.Add(StoreProductDetails.CreateFakeProductDetails(productId));
                }
            }
            // The owned purchases list is always empty, so no unconsumed purchase is ever reported
            // here.
            ProductListUpdatedEvent.SafeInvoke(new ProductListUpdatedEventArgs(true, new List<TransactionProduct>(), details, string.Empty));
        }

        /// <summary>
        /// The prePurchaseData argument takes no part in the result, and only the request's product
        /// id and extra data are used.
        /// </summary>
        public void PurchaseProduct(PurchaseRequest purchaseRequest, AbstructPrePurchaseData prePurchaseData)
        {
            // Static and read at each purchase, so changing it affects the next purchase on every
            // instance.
            if (!AnswersPaid)
            {
                Debugger.Log("<BILLING> Native store: purchase of " + purchaseRequest.ProductId + " canceled <BILLING>");
                // A canceled purchase has null transaction id, signature and receipt; only the
                // product id and extra data are kept.
                var canceled = new TransactionProduct(purchaseRequest.ProductId, null, null, null, purchaseRequest.ExtraData);
                PurchaseProgressEvent.SafeInvoke(new PurchaseProgressEventArgs(PurchaseProgressStateType.PurchaseCanceled, canceled, PurchaseCanceledMsg));
                return;
            }

            // A fresh GUID per purchase keeps every paid transaction id distinct. It also serves
            // as the receipt's order id.
            var storeTransactionId = Guid.NewGuid().ToString();
            // The doubled braces are literal braces in string.Format. For example, a product
            // "gems" gives {"store":"NativeStore","productId":"gems","orderId":"<guid>"}.
            var receiptData = string.Format("{{\"store\":\"{0}\",\"productId\":\"{1}\",\"orderId\":\"{2}\"}}", StoreName, purchaseRequest.ProductId, storeTransactionId);
            // The signature is the same fixed text, "NativeStoreSignature", for every transaction.
            var transaction = new TransactionProduct(purchaseRequest.ProductId, storeTransactionId, StoreName + "Signature", receiptData, purchaseRequest.ExtraData);
            Debugger.Log("<BILLING> Native store: purchase of " + purchaseRequest.ProductId + " paid <BILLING>");
            PurchaseProgressEvent.SafeInvoke(new PurchaseProgressEventArgs(PurchaseProgressStateType.PurchaseSuccessful, transaction, string.Empty));
        }

        /// <summary>
        /// Consuming always succeeds and reports back the same transaction it was given.
        /// </summary>
        public void ConsumeProductOnSuccess(TransactionProduct transactionProduct)
        {
            PurchaseProgressEvent.SafeInvoke(new PurchaseProgressEventArgs(PurchaseProgressStateType.PurchaseConsumeSuccess, transactionProduct, string.Empty));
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
