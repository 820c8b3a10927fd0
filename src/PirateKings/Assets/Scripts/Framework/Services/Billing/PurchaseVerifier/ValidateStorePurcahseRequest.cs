/*
 * Carries the data for one store purchase validation handed to the server client: ids, receipt,
 * signature, sale type, transaction id and the handler for the reply. All values are set in the
 * constructor, and the private setters keep the request fixed after creation.
 */
using System;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Types;

namespace PirateKings.Assets.Scripts.Framework.Services.Billing.PurchaseVerifier
{
    public class ValidateStorePurcahseRequest
    {
        /// <summary>
        /// callback is optional and defaults to null; the verifier passes its response handler
        /// here, which is how the server reply reaches the waiting promise.
        /// </summary>
        public ValidateStorePurcahseRequest(string externalId, string internalId, string receipt, string signature, TriggeredPremiumStoreSaleType saleType, string transactionId, Action<InAppPurchaseResponse> callback = null)
        {
            ExternalId = externalId;
            InternalId = internalId;
            Reciept = receipt;
            Signature = signature;
            SaleType = saleType;
            TransactionId = transactionId;
            Callback = callback;
        }

        public string ExternalId
        {
            get;
            private set;
        }

        public string InternalId
        {
            get;
            private set;
        }

        public string Reciept
        {
            get;
            private set;
        }

        public string Signature
        {
            get;
            private set;
        }

        public TriggeredPremiumStoreSaleType SaleType
        {
            get;
            private set;
        }

        public string TransactionId
        {
            get;
            private set;
        }

        public Action<InAppPurchaseResponse> Callback
        {
            get;
            private set;
        }
    }
}
