/*
 * Payload for an app store purchase: the base class keeps the three player credentials, and this
 * type adds an item id, a transaction id and a sale type.
 */
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Types;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class AppStorePurchaseRequest : BasePlayerRequest
    {
        public string ItemId;
        public string TransactionId;
        public TriggeredPremiumStoreSaleType SaleType;

        /// <summary>
        /// The credentials go to the base constructor, and the other three arguments are copied as
        /// given.
        /// </summary>
        public AppStorePurchaseRequest(string secretKey, string sessionToken, string businessToken, string itemId, string transactionId, TriggeredPremiumStoreSaleType saleType)
            : base(secretKey, sessionToken, businessToken)
        {
            ItemId = itemId;
            TransactionId = transactionId;
            SaleType = saleType;
        }
    }
}
