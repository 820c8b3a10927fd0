using PirateKings.Assets.Scripts.Framework.DataTypes.Store;

namespace Assets.Scripts.Web_Service.ServerObjects
{
    // [0283]
    public class PromotionalPopupData
    {
        // file names of the custom images to overwrite the actionbutton and content contents
        public string ActionButtonImageURL;
        public string ContentImageURL;

        // server id of the promotion
        public string PromotionId;

        // type of the popup
        public PromotionalPopupType PromotionalPopupType;

        // used when item is a premium bundle    
        public InAppType PremiumItemType;

        // extra data (optional as of now)
        public string ExtraData;
        /// <summary>
        /// Neither field has an initialiser, so a missing value leaves each at its enum's zero
        /// member.
        /// </summary>
        public PromotionalBehaviorType Behavior;
        public PromotionalBackgroundType BackgroundType;

        // popup element offsets, passed via campaign (float necessary for
        // JsonFX deserialization)
        public float CloseButtonOffsetX;
        /// <summary>
        /// All six offsets are 0 when the campaign omits them, which applies no shift.
        /// </summary>
        public float CloseButtonOffsetY;
        public float CenterPopupOffsetX;
        public float CenterPopupOffsetY;
        public float ButtonOffsetX;
        public float ButtonOffsetY;

        // [0063] There are some premiums which shows (not really) the discount and it's 100%
        // This flags will empower de LO to decide if they show the discount property or not
        public bool ShowOldPrice;
        /// <summary>
        /// Independent of ShowOldPrice; each controls its own display and both default to false.
        /// </summary>
        public bool ShowDiscountAmount;

        // [0064] HTML color hex for the action button
        public string ButtonColorHex;

        // [0064] HTML color hex for the discount amount text
        public string DiscountColorHex;

        // [0103] additional restrictions for iap items of this promo
        public string AppleIAPItemIDsRestriction;
        /// <summary>
        /// Kept as one raw string rather than an array, like the Apple field above.
        /// </summary>
        public string GoogleIAPItemIDsRestriction;

        // [0140] indicates who will get the gift in case of promoPopup = PromoGift
        public PromotionalPopupGiftType GiftType;

        // [0187] when true, navigation icon is active
        public bool ShowNavButton;

        // [0187] when true, popup is shown after pressing the nav button
        public bool NavButtonShowPopupBeforeSale;

        // [0187] the url to open when pressing the nav button 
        public string NavButtonUrl;

        //[0265] cached time left in seconds, to display on the popup
        public int PromoPopupTimeLeftSecs;

        // [0211] boolean to use dynamic text in IAP button if the data is present
        public bool UseDynamicIAPButton;

        // [0291] To show or not the RemainingTimeInMinutes/TimerEnabled
        public bool NavButtonShowTimer;

        // this class is used to hold the properties of the gifted premium item
        public PromoPopupBundlePremiumPackage PromoPopupBundleOffer;
    }
}
