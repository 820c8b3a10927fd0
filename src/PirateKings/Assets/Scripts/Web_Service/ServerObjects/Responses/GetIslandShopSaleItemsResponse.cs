/*
 * Response with an array of IslandShopSaleItem entries and a long SaleId.
 */
using PirateKings.Assets.Scripts.GUI.IslandShop;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class GetIslandShopSaleItemsResponse : BaseServerResponse
	{
		public IslandShopSaleItem[] Items;
		public long                 SaleId;
	}
}
