/*
 * Property bag describing a promotional popup at click time: its serial number, group, type,
 * premium item and its type, bundle contents and price tier, one-time flag, extra data, promotion
 * id, per-store item restrictions and ShownAtTime.
 */
using System.Collections.Generic;
using Assets.Scripts.Web_Service.ServerObjects;
using PirateKings.Framework.DataTypes.Store;
using UnityEngine;

namespace PirateKings.Framework.DataTypes
{
    public class PromoPopupClickData
    {
        public PromoPopupSerialNumberType PopupSerialNumber { get; set; }
        public string PopupGroupType { get; set; }
        public PromotionalPopupType PopupType { get; set; }
        public string PremiumItemId { get; set; }
        public List<BundleItem> BundleItems { get; set; }
        public bool IsOneTimeOffer { get; set; }
        public int PromoPopupBundlePriceTier { get; set; }
        public string ExtraData { get; set; }
        public string PromotionId { get; set; }
        public InAppType PremiumItemType { get; set; }
        public string AppleIapItemIdsRestriction { get; set; }
        public string GoogleIapItemIdsRestriction { get; set; }
        public float ShownAtTime { get; set; }
    }
}
