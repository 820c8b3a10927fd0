/*
 * Captures one in-app purchase event for analytics. Item details are copied from a PremiumItem at
 * construction. Trigger, failure and amount-description strings are taken from the caller. All
 * setters are private, so the values stay fixed after the constructor.
 */
using PirateKings;
using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames;
using PirateKings.Web_Service;

namespace PirateKings.Assets.Scripts.Managers.Analytics
{
    public class InAppEventData
    {
        public AnalyticsManager.ComplexEventType EventType { get; private set; }
        public string InAppItemId { get; private set; }
        public InAppType InAppType { get; private set; }
        public float PriceTier { get; private set; }
        public long ItemAmount { get; private set; }
        public InAppPurchase.PurchaseTriggerType PurchaseTrigger { get; private set; }
        public string PurchaseTriggerData { get; private set; }
        public string PurchaseFailureData { get; private set; }
        public float OldPriceTier { get; private set; }
        public int DiscountPrecent { get; private set; }
        public int FreeAmount { get; private set; }
        public string InAppItemTypeAmount { get; private set; }
        public bool IsMgap { get; private set; }

        public InAppEventData(
            AnalyticsManager.ComplexEventType eventType, 
            PremiumItem premiumItem, 
            InAppPurchase.PurchaseTriggerType purchaseTrigger,
            string purchaseTriggerData,
            string purchaseFailureData,
            string inAppItemTypeAmount)
        {
            EventType = eventType;

            // With a null item, the item fields keep their type defaults: a null id, zero prices
            // and amounts, and IsMgap false. Only the event type and the caller's strings are
            // filled.
            if (premiumItem != null)
            {
                this.InAppItemId = premiumItem.ID;
                this.InAppType = premiumItem.Type;
                this.PriceTier = premiumItem.PriceTier;
                this.ItemAmount = premiumItem.Amount;
                this.DiscountPrecent = premiumItem.ItemDiscountAmount;
                this.FreeAmount = premiumItem.ItemAmountFree;
                this.OldPriceTier = premiumItem.OldItemPrice;
                // True only for MGAP_3chests; every other Mgap type gives false.
                this.IsMgap = (premiumItem.MgapType == MgapType.MGAP_3chests);
            }

            // These are always assigned, whether or not an item was given.
            this.PurchaseTrigger = purchaseTrigger;
            this.PurchaseTriggerData = purchaseTriggerData;
            this.PurchaseFailureData = purchaseFailureData;
            this.InAppItemTypeAmount = inAppItemTypeAmount;
        }
    }
}
