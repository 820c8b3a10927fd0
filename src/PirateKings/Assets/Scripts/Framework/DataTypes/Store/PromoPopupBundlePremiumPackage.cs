namespace PirateKings.Assets.Scripts.Framework.DataTypes.Store
{
    using System.Collections.Generic;
    using PirateKings.Framework.DataTypes.Store;

    /// <summary>
    /// The premium bundle a promotional popup sells (PromotionalPopupData.PromoPopupBundleOffer).
    /// </summary>
    public class PromoPopupBundlePremiumPackage
    {
        public string PremiumItemID;
        public string ExternalId;
        public int PriceTier;
        public List<BundleItem> BundleItems;
        public bool IsOneTimeOffer;

        // A bundle can be sold only when it names its premium item and its store product
        public bool IsValid
        {
            get { return !string.IsNullOrEmpty(PremiumItemID) && !string.IsNullOrEmpty(ExternalId); }
        }
    }
}
