/*
 * Carries everything a promotional popup view needs: identification, popup and premium item types,
 * flags for the dynamic purchase button, discount amount and old price, the downloaded content and
 * button textures, color hex strings, and offsets for the close button, action button and content
 * image, plus bundle offer details.
 */
namespace PirateKings.Framework.DataTypes
{
	using global::Assets.Scripts.Web_Service.ServerObjects;
	using Store;
	using System.Collections.Generic;
	using UnityEngine;

    public class PromoPopupData : PopupData
    {
        /// <summary>
        /// Shares its identifiers, restriction strings, bundle items, price tier and one-time flag
        /// with PromoPopupClickData, which lacks the layout and texture fields.
        /// </summary>
        public PromoPopupSerialNumberType PopupSerialNumber { get; set; }
        public bool TriggeredByNavButton { get; set; }
        public string PopupGroupType { get; set; }
        public PromotionalPopupType PopupType { get; set; }
        public InAppType PremiumItemType { get; set; }
        public bool UseDynamicIapButton { get; set; }
		public bool ShowDiscountAmount { get; set; }
		public bool ShowOldPrice { get; set; }
		public UnityEngine.Texture2D ContentImageTexture { get; set; }
        public UnityEngine.Texture2D ButtonImageTexture { get; set; }
		public string PremiumItemId { get; set; }

		public string DefaultButtonColorHex { get; set; }
		public string DiscountColorHex { get; set; }
		public float CloseButtonOffsetX { get; set; }
		public float CloseButtonOffsetY { get; set; }
		public float ButtonOffsetX { get; set; }
		public float ButtonOffsetY { get; set; }
        public float ContentImageCenterOffsetX { get; set; }
        public float ContentImageCenterOffsetY { get; set; }
        public string ExtraData { get; set; }
		public string PromotionId { get; set; }
		public string AppleIapItemIdsRestriction { get; set; }
		public string GoogleIapItemIdsRestriction { get; set; }
		public List<BundleItem> BundleItems { get; set; }
		public int PromoPopupBundlePriceTier { get; set; }
		public bool IsOneTimeOffer { get; set; }
	}
}
