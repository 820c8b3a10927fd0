/*
 * Popup payload for an upsale offer: the premium item offered plus the upsale and original shop
 * products, all fixed at construction.
 */
namespace PirateKings.Framework.DataTypes
{
	public class UpsalePopupData : PopupData
	{
		public UpsalePopupData(PremiumItem upsaleItem, ShopProduct upsaleProduct, ShopProduct originalProduct)
		{
			this.UpsaleProduct = upsaleProduct;
			this.OriginalProduct = originalProduct;
			this.UpsaleItem = upsaleItem;
		}

		public ShopProduct UpsaleProduct { get; private set; }
		public ShopProduct OriginalProduct { get; private set; }
		public PremiumItem UpsaleItem { get; private set; }
	}
}
