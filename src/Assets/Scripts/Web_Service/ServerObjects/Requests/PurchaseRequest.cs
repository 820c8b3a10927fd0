/*
 * Store purchase payload. On top of the base credentials it carries the item id, package name,
 * receipt signature, receipt data, sale type, transaction id and platform, and it reuses
 * LoginRequest's platform enum.
 */
using Assets.Scripts.Web_Service.ServerObjects;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Types;
using UnityEngine;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class PurchaseRequest : BasePlayerRequest
    {
        public string ItemId;
        public string PackageName;
        public string ReceiptSignature;
        public string ReceiptData;
        public TriggeredPremiumStoreSaleType SaleType;
        public string TransactionId;
        public LoginRequest.PlatformType Platform;

        /// <summary>
        /// The seven arguments after the credentials are stored as given, in the same order the
        /// fields are declared.
        /// </summary>
        public PurchaseRequest(string secretKey, string sessionToken, string businessToken, string itemId, string packageName, string receiptSignature, string receiptData, TriggeredPremiumStoreSaleType saleType, string transactionId, LoginRequest.PlatformType platform)
            : base(secretKey, sessionToken, businessToken)
        {
            ItemId = itemId;
            PackageName = packageName;
            ReceiptSignature = receiptSignature;
            ReceiptData = receiptData;
            SaleType = saleType;
            TransactionId = transactionId;
            Platform = platform;
        }
    }
}
