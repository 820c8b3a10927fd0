using System.Collections.Generic;

namespace PirateKings.Framework.DataTypes.Store
{
    /// <summary>
    /// The special offer bundle of the premium store, from the login response: the premium item and store product
    /// it's sold as, its items and how it's shown.
    /// </summary>
    public class SpecialOfferPremiumPackage
    {
        public string PremiumItemID;
        public string ExternalId;
        public int PriceTier;
        public List<BundleItem> BundleItems;
        public bool IsOneTimeOffer;
        public int RemainingTimeSeconds;
        public string BannerImageUrl;
        public string LightestButtonColorHex;
        public string DarkestButtonColorHex;
        public string RemainderPushMessage;
        public int RemainderPushSecondsBeforeEnd;

        // A bundle can be sold only when it names its premium item and its store product
        public bool IsValid
        {
            get { return !string.IsNullOrEmpty(PremiumItemID) && !string.IsNullOrEmpty(ExternalId); }
        }
    }
}
