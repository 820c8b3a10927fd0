/*
 * Builds the client's catalogue of purchasable premium items from a login response and keeps a
 * separate upsale lookup. Initialize clears the external-id list and the item dictionary. It then
 * walks each premium package of the response and the promo service's popup bundles, stamps every
 * item with an InAppType, and funnels it through AddPremiumItem, which records each external id
 * once and each internal id once. Because the first item stored for an ID wins, the call order in
 * AddAllPremiumItems decides which package's object is kept. The upsale map is filled only by
 * UpdateUpsaleByInternalId and is not cleared by Initialize.
 */
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Store;
using PirateKings.Assets.Scripts.Framework.Services.Billing;
using PirateKings.Assets.Scripts.Framework.Utils;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Types;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.Framework.Services;

namespace PirateKings.Assets.Scripts.Framework.Services.Billing
{
    public class PremiumItemsHandler
    {
        /// <summary>
        /// Distinct, non-empty external product ids in the order first seen; the list is mutable,
        /// and the shop hands out this same list as its ProductIds.
        /// </summary>
        public IList<string> ProductExternalIds { get; private set; }
        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see every change a later Initialize
        /// makes.
        /// </summary>
        public IDictionary<string, PremiumItem> PremiumItemsByInternalId { get { return _premiumItemsByInternalId; } }
        private readonly IDictionary<string, PremiumItem> _premiumItemsByInternalId;
        private readonly IPromoService _promoService;
        /// <summary>
        /// Maps an internal premium item id to the upsale id the server returned after a verified
        /// purchase; it survives Initialize calls.
        /// </summary>
        private Dictionary<string, string> _upsaleByInternalId;

        public PremiumItemsHandler(IPromoService promoService)
        {
            ProductExternalIds = new List<string>();
            _premiumItemsByInternalId = new Dictionary<string, PremiumItem>();
            _upsaleByInternalId = new Dictionary<string, string>();
            _promoService = promoService;
        }

        /// <summary>
        /// Rebuilds the catalogue from scratch, so items from an earlier response are dropped
        /// rather than merged. The login response must be non-null, since every package property is
        /// read from it.
        /// </summary>
        public void Initialize(LoginResponse loginResponse)
        {
            ProductExternalIds.Clear();
            _premiumItemsByInternalId.Clear();
            AddAllPremiumItems(loginResponse);
        }

        /// <summary>
        /// Returns null for a null or empty id or for an id never added, so callers must null-check
        /// the result.
        /// </summary>
        public PremiumItem GetPremiumItemByInternalId(string internalId)
        {
            var shouldTryGetPremiumItem = !internalId.IsNullOrEmpty() && _premiumItemsByInternalId.ContainsKey(internalId);
            var premiumItem = shouldTryGetPremiumItem ? _premiumItemsByInternalId[internalId] : null;
            return premiumItem;
        }

        /// <summary>
        /// Order matters because AddPremiumItem keeps the first object stored for an internal ID.
        /// If the spin store package and the slot token package each carry an item with ID x, the
        /// dictionary holds the spin store's object, typed Spins.
        /// </summary>
        private void AddAllPremiumItems(LoginResponse loginResponse)
        {
            AddPremiumItems(loginResponse.CashStorePremiumPackage, InAppType.Cash);
            AddPremiumItems(loginResponse.SpinStorePremiumPackage, InAppType.Spins);
            AddPremiumItems(loginResponse.OutOfCashPremiumPackage, InAppType.Cash);
            AddPremiumItems(loginResponse.OutOfSpinsPremiumPackage, InAppType.Spins);
            AddPremiumItems(loginResponse.SlotTokensPremiumPackage, InAppType.SlotSpins);
            AddPremiumItems(loginResponse.PowerupsPremiumPackage, InAppType.Powerup);
            AddPremiumItems(loginResponse.CashUpsalePremiumPackage, InAppType.Cash);
            AddPremiumItems(loginResponse.SpinUpsalePremiumPackage, InAppType.Spins);

            // Bundles and triggered items come after the regular packages, so they are ignored
            // when a package item already holds the same ID.
            AddSpecialOfferBundleItem(loginResponse.SpecialOfferPremiumPackage);
            AddPromoPopupBundleItem();

            AddTriggeredPremiumItem(loginResponse.StoreNonPurchaseItem);
            AddTriggeredPremiumItem(loginResponse.NativeNonPurchaseItem);
        }
        
        /// <summary>
        /// Returns silently without a promo service. Each popup source is optional and checked on
        /// its own, and popup A is added before B, so A's item wins on a shared ID.
        /// </summary>
        private void AddPromoPopupBundleItem()
        {
            if (_promoService == null)
            {
                return;
            }	
				
            if (_promoService.SourceDataPopupA != null)
            {
                AddPromoPopupBundleItem(_promoService.SourceDataPopupA.PromoPopupBundleOffer);
            }
				
            if (_promoService.SourceDataPopupB != null)
            {
                AddPromoPopupBundleItem(_promoService.SourceDataPopupB.PromoPopupBundleOffer);
            }
        }

        /// <summary>
        /// The bundle is added only when present and flagged valid; Amount is fixed at 0 and the
        /// type is always SpecialOfferBundle.
        /// </summary>
        private void AddSpecialOfferBundleItem(SpecialOfferPremiumPackage specialOfferBundleData)
        {
            if (specialOfferBundleData == null || !specialOfferBundleData.IsValid)
            {
                return;
            }

            var specialOfferBundlePremiumItem = new PremiumItem
            {
                Amount = 0,
                ExternalId = specialOfferBundleData.ExternalId,
                ID = specialOfferBundleData.PremiumItemID,
                Type = InAppType.SpecialOfferBundle,
                PriceTier = specialOfferBundleData.PriceTier
            };
            AddPremiumItem(specialOfferBundlePremiumItem);
        }

        /// <summary>
        /// Same shape as the special offer bundle, but the item is typed SpecialBundle.
        /// </summary>
        private void AddPromoPopupBundleItem(PromoPopupBundlePremiumPackage promoPopupBundlePackage)
        {
            if (promoPopupBundlePackage == null || !promoPopupBundlePackage.IsValid)
            {
                return;
            }

            var promoPopupBundlePremiumItem = new PremiumItem
            {
                Amount = 0,
                ExternalId = promoPopupBundlePackage.ExternalId,
                ID = promoPopupBundlePackage.PremiumItemID,
                Type = InAppType.SpecialBundle,
                PriceTier = promoPopupBundlePackage.PriceTier
            };
            AddPremiumItem(promoPopupBundlePremiumItem);
        }

        /// <summary>
        /// The triggered item arrives already built; only its Type is overwritten with the
        /// wrapper's Type before it is stored.
        /// </summary>
        private void AddTriggeredPremiumItem(TriggeredSalePremiumItem salePremiumItem)
        {
            if (salePremiumItem == null || salePremiumItem.PremiumItem == null)
            {
                return;
            }

            salePremiumItem.PremiumItem.Type = salePremiumItem.Type;
            AddPremiumItem(salePremiumItem.PremiumItem);
        }

        /// <summary>
        /// Null entries inside the package are skipped. Every other item has its Type replaced by
        /// inAppType, even when its ID is already stored and the add is ignored.
        /// </summary>
        private void AddPremiumItems(ClientPremiumPackage clientPremiumProduct, InAppType inAppType)
        {
            if (clientPremiumProduct == null || clientPremiumProduct.Items.IsNullOrEmpty())
            {
                return;
            }

            foreach (var premiumItem in clientPremiumProduct.Items)
            {
                if (premiumItem == null)
                {
                    continue;
                }

                premiumItem.Type = inAppType;
                AddPremiumItem(premiumItem);
            }
        }

        /// <summary>
        /// Runs two independent de-duplications: an item can add its external id while its internal
        /// id is rejected as a duplicate, or the reverse. An empty id on either side just skips
        /// that half.
        /// </summary>
        private void AddPremiumItem(PremiumItem premiumItem)
        {
            if (!premiumItem.ExternalId.IsNullOrEmpty() && !ProductExternalIds.Contains(premiumItem.ExternalId))
            {
                ProductExternalIds.Add(premiumItem.ExternalId);
            }

            if (!premiumItem.ID.IsNullOrEmpty() && !_premiumItemsByInternalId.ContainsKey(premiumItem.ID))
            {
                _premiumItemsByInternalId.Add(premiumItem.ID, premiumItem);
            }
        }
		
        /// <summary>
        /// Upserts, so a later upsale id for the same internal id replaces the earlier one.
        /// internalId must be non-null, because Dictionary throws on a null key.
        /// </summary>
        public void UpdateUpsaleByInternalId(string internalId, string upsaleId)
        {
            if (_upsaleByInternalId.ContainsKey(internalId))
            {
                _upsaleByInternalId[internalId] = upsaleId;
            }
            else
            {
                _upsaleByInternalId.Add(internalId, upsaleId);
            }
        }
		
        /// <summary>
        /// Returns null when no upsale was recorded; a null internalId makes the Dictionary lookup
        /// throw.
        /// </summary>
        public string TryGetUpsaleIdByInternalId(string internalId)
        {
            var key = _upsaleByInternalId.ContainsKey(internalId);
            var value = key ? _upsaleByInternalId[internalId] : null;
            return value;
        }
    }
}
