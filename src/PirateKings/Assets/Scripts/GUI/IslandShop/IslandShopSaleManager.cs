using System.Collections.Generic;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;

namespace PirateKings.Assets.Scripts.GUI.IslandShop
{
    /// <summary>
    /// The island shop's current sale: the items on sale and the sale's id, as the server last sent them.
    /// </summary>
    public class IslandShopSaleManager
    {
        private readonly List<IslandShopSaleItem> _saleItems = new List<IslandShopSaleItem>();

        public long SaleId { get; private set; }

        public IList<IslandShopSaleItem> SaleItems
        {
            get { return _saleItems; }
        }

        public bool HasSale
        {
            get { return _saleItems.Count > 0; }
        }

        public void SetSale(GetIslandShopSaleItemsResponse response)
        {
            _saleItems.Clear();
            SaleId = 0;

            if (response == null || !response.IsValid || response.Items == null)
            {
                return;
            }

            SaleId = response.SaleId;
            _saleItems.AddRange(response.Items);
        }
    }
}
