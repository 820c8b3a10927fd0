/*
 * Request that carries a sale type beside the base player credentials; the sale type comes first
 * in the constructor, ahead of the three credentials.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;
    using global::PirateKings.Assets.Scripts.Web_Service.ServerObjects.Types;

    using UnityEngine;

    // [0187]
    public class ReportSalesShownRequest : BasePlayerRequest
    {
        public TriggeredPremiumStoreSaleType SaleType;

        public ReportSalesShownRequest(TriggeredPremiumStoreSaleType saleType, string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
            this.SaleType = saleType;
        }
    }
}
