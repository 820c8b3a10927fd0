/*
 * Holds the data for one product purchase request, read-only after construction: the external and
 * internal product ids, the purchase trigger, and optional trigger data and item amount strings.
 */
using JellyTools.Billing.ProductObject;
using PirateKings.InAppPurchase;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Billing
{
	public class BuyProductRequest
	{
		/// <summary>
		/// The two optional strings default to empty strings, not null.
		/// </summary>
		public BuyProductRequest (string productExternalId, string productInernalId, PurchaseTriggerType trigger, string purchaseTriggerData = "", string inAppItemTypeAmount = ""
		)
		{
			ProductExternalId = productExternalId;
			ProductInternalId = productInernalId;
			Trigger = trigger;
			PurchaseTriggerData = purchaseTriggerData;
			InAppItemTypeAmount = inAppItemTypeAmount;
		}

		public string ProductExternalId {
			get;
			private set;
		}

		public string ProductInternalId {
			get;
			private set;
		}

		public PurchaseTriggerType Trigger {
			get;
			private set;
		}

		public string PurchaseTriggerData {
			get;
			private set;
		}

		public string InAppItemTypeAmount {
			get;
			private set;
		}
	}
}
