using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;

namespace PirateKings.Assets.Scripts.GUI.IslandShop
{
    /// <summary>
    /// The island shop's current sale: the sale's id, as the server last sent it (0: no sale).
    /// </summary>
    public class IslandShopSaleManager
    {
        public long SaleId { get; private set; }

        public void SetSale(GetIslandShopSaleItemsResponse response)
        {
            SaleId = 0;

            if (response == null || !response.IsValid || response.Items == null)
            {
                return;
            }

            SaleId = response.SaleId;
        }
    }
}
