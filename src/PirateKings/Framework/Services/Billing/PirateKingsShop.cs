/*
 * Acts as the game's shop facade over two handlers: premium item data from the login response and
 * store product data from the billing manager. Initialize must finish before lookups are complete.
 * It fills premium items synchronously, then waits for the product handler, and only then sets
 * IsInitialized. Purchases are dispatched through a signal. Transaction-to-item links are saved
 * with the save manager under two key schemes, so a purchase can be traced in either direction.
 */
using System.Collections.Generic;
using System.Linq;
using JellyTools.Billing;
using JellyTools.Billing.Interfaces;
using JellyTools.Billing.Verification.Helpers;
using JellyTools.Billing.Verification.Interfaces;
using JellyTools.Extensions;
using JellyTools.SaveManger;
using MobileCore;
using PirateKings.Assets.Gui.Panels;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames;
using PirateKings.Assets.Scripts.Framework.DataTypes.ShopProduct;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Assets.Scripts.Framework.Services.Billing;
using PirateKings.Assets.Scripts.Framework.Signals.Billing;
using PirateKings.Assets.Scripts.Framework.Utils;
using PirateKings.Utils;

namespace PirateKings.Framework.Services.Billing
{
	public class PirateKingsShop : IPirateKingsShop
	{
		/// <summary>
		/// Prefix for keys that map a transaction id to an internal id; transaction T1 is stored
		/// under InternalIDT1.
		/// </summary>
		private const string SAVE_INTERNAL_ID_PREFIX = "InternalID";

		public bool IsInitialized { get; private set; }
		/// <summary>
		/// The same list instance the premium handler rebuilds, so it changes in place on
		/// re-initialization.
		/// </summary>
		public IList<string> ProductIds { get { return _premiumItemsHandler.ProductExternalIds; } }
		public PremiumItemsHandler PremiumItemsHandler { get { return _premiumItemsHandler; } }
		/// <summary>
		/// Recomputed from the product handler on every read.
		/// </summary>
		public int ApprovedNativePackagesAmount { get { return GetApprovedNativePackagesAmount(); } }

		[Inject]
		public BuyProductSignal BuyProductSignal { get; set; }

		[Inject]
		public IBillingManager BillingManager { get; set; }

		private readonly ShopProductsHandler _shopProductsHandler;
		private readonly PremiumItemsHandler _premiumItemsHandler;
		/// <summary>
		/// Held between calls so that an Initialize made while setup is pending gets the same
		/// promise instead of starting a second setup.
		/// </summary>
		private RSG.Promise _isInitalizedPromise;

		public PirateKingsShop(IPromoService promoService)
		{
			_shopProductsHandler = new ShopProductsHandler();
			_premiumItemsHandler = new PremiumItemsHandler(promoService);
		}

		/// <summary>
		/// Has three outcomes: if already done, it returns a resolved promise; if in progress, it
		/// returns the pending one; otherwise it starts setup. LoginResponseContainer.LoginResponse
		/// must already be populated, because premium items are read from it here.
		/// </summary>
		public RSG.IPromise Initialize()
		{
			if (IsInitialized)
			{
				return RSG.Promise.Resolved();
			}

			if (_isInitalizedPromise.IsPending())
			{
				return _isInitalizedPromise;
			}

			_isInitalizedPromise = new RSG.Promise();

			_premiumItemsHandler.Initialize(LoginResponseContainer.LoginResponse);
			_shopProductsHandler.Initialize(BillingManager).Then(() =>	
			{ 
				// IsInitialized turns true only after shop products load, so premium lookups work
				// earlier, but the verifier waits on this promise until both handlers are ready.
				IsInitialized = true;
				_isInitalizedPromise.Resolve();
			});

			return _isInitalizedPromise;
		}

		/// <summary>
		/// The returned promise is not settled here; it travels with the request through
		/// BuyProductSignal.
		/// </summary>
		public RSG.IPromise<BuyProductResultType> BuyProduct(BuyProductRequest buyProductRequest)
		{
			var requestPromise = new RSG.Promise<BuyProductResultType>();
			BuyProductSignal.Dispatch(buyProductRequest, requestPromise);

			return requestPromise;
		}

		private int GetApprovedNativePackagesAmount()
		{
			if (_shopProductsHandler == null)
			{
				return 0;
			}

			return _shopProductsHandler.GetApprovedProductsListSize();
		}

		public PremiumItem GetPremiumItemByInternalId(string internalId)
		{
			return _premiumItemsHandler.GetPremiumItemByInternalId(internalId);
		}

		public ShopProduct GetShopProductByExternalId(string externalId)
		{
			return _shopProductsHandler.GetShopProductByExternalId(externalId);
		}

		/// <summary>
		/// Returns null for an empty id or for an item that is not in the catalogue.
		/// </summary>
		public string GetExternalIdByInternalId(string internalId)
		{
			if (internalId.IsNullOrEmpty())
			{
				return null;
			}

			var premiumItem = _premiumItemsHandler.GetPremiumItemByInternalId(internalId);

			return premiumItem?.ExternalId;
		}

		public string GetFormattedPriceByExternalId(string externalId)
		{
			return _shopProductsHandler.GetFormattedPriceForProduct(externalId);
		}

		public string GetCurrencyCodeByExternalId(string externalId)
		{
			return _shopProductsHandler.GetCurrencyCodeForProduct(externalId);
		}

		public bool DoesShopProductExistByExternalId(string externalId)
		{
			return _shopProductsHandler.DoesShopProductExist(externalId);
		}

		public void SaveInternalIdByTransactionId(string transactionId, string internalId)
		{
			JellySaveManager.SaveString(string.Format("{0}{1}", SAVE_INTERNAL_ID_PREFIX, transactionId), internalId, true);
		}
		
		/// <summary>
		/// Keyed by the bare internal id, without the prefix used by the reverse mapping.
		/// </summary>
		public void SaveTransactionIdByInternalId(string internalId, string transactionId)
		{
			JellySaveManager.SaveString(internalId, transactionId, true);
		}
		
		/// <summary>
		/// Returns string.Empty when nothing was saved for the transaction, and
		/// GetPremiumItemByInternalId then yields null for it.
		/// </summary>
		public string GetInternalIdByTransactionId(string transactionId)
		{
			return JellySaveManager.Load(string.Format("{0}{1}", SAVE_INTERNAL_ID_PREFIX, transactionId), string.Empty);
		}
		
		/// <summary>
		/// Collects the internal IDs of items whose MgapType is MGAP_3chests. It returns null only
		/// when the handler or its dictionary is null; otherwise it returns a list, which may be
		/// empty.
		/// </summary>
		public List<string> GetMgapShopItems()
		{
			if (PremiumItemsHandler == null || PremiumItemsHandler.PremiumItemsByInternalId == null)
			{
				return null;
			}
			
			return PremiumItemsHandler.PremiumItemsByInternalId
				.Where(item => item.Value.MgapType == MgapType.MGAP_3chests).Select(item => item.Value.ID).ToList();
		}
		
		/// <summary>
		/// True only for a non-null, non-empty list.
		/// </summary>
		public bool HasMgapShopItems()
		{
			var mgapItems = GetMgapShopItems();
			var hasMgapItems = mgapItems != null && mgapItems.Count > 0;
			return hasMgapItems;
		}
		
		public void UpdateUpsaleByInternalId(string internalId, string upsaleId)
		{
			_premiumItemsHandler.UpdateUpsaleByInternalId(internalId, upsaleId);
		}
		
		public string TryGetUpsaleIdByInternalId(string internalId)
		{
			return _premiumItemsHandler.TryGetUpsaleIdByInternalId(internalId);
		}
		
		/// <summary>
		/// Reads the mapping saved by SaveTransactionIdByInternalId, or string.Empty when it is
		/// absent; the verifier treats an empty value as a missing transaction id.
		/// </summary>
		public string GetTransactionIdByInternalId(string internalId)
		{
			return JellySaveManager.Load(internalId, string.Empty);
		}
	}
}
