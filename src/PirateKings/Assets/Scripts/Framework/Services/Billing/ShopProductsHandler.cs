/*
 * Keeps a lookup of store-approved shop products keyed by external id, filled from the billing
 * manager's product-list-updated event. Initialize clears the lookup, subscribes to that event and
 * returns a promise. The first event after that call settles the promise: it resolves when the
 * list arrived successfully and rejects otherwise. The lookup methods read the shared dictionary
 * and fall back to an error string or a default currency when the id is empty or unknown.
 * Initialize must run before any event arrives, because the handler settles the promise that
 * Initialize creates.
 */
using System;
using System.Collections.Generic;
using JellyTools.Billing;
using JellyTools.Billing.BillingEventArgs;
using JellyTools.Billing.Interfaces;
using JellyTools.Billing.ProductObject;
using JellyTools.Extensions;
using PirateKings.Utils;
using RSG;

namespace PirateKings.Assets.Scripts.Framework.Services.Billing
{
    public class ShopProductsHandler
    {
        /// <summary>
        /// Returned when the id is empty or unknown, or when the stored price cannot be parsed as a
        /// number.
        /// </summary>
        private const string GET_FORMATTED_PRICE_ERROR_STRING = "Error";
        /// <summary>
        /// Fallback currency for empty or unknown ids; a known product returns its own code.
        /// </summary>
        private const string CURRENCY_CODE = "USD";
        /// <summary>
        /// Keyed by ShopProduct.ID and replaced wholesale on every product-list event.
        /// </summary>
        private readonly IDictionary<string, ShopProduct> _storeApprovedProducts;
        private IBillingManager _billingManager;
        /// <summary>
        /// Settled only by the first product-list event after Initialize; later events still
        /// refresh the dictionary but leave this promise as it is.
        /// </summary>
        private Promise _isInitalizedPromise;

        public ShopProductsHandler()
        {
            _storeApprovedProducts = new Dictionary<string, ShopProduct>();
        }

        public IPromise Initialize(IBillingManager billingManager)
        {
            _storeApprovedProducts.Clear();
            _billingManager = billingManager;
            // Removing before adding keeps a single subscription on this manager when Initialize
            // is called again.
            _billingManager.ProductListUpdatedEvent -= OnProductListUpdated;
            _billingManager.ProductListUpdatedEvent += OnProductListUpdated;
            _isInitalizedPromise = new Promise();
            return _isInitalizedPromise;
        }

        public int GetApprovedProductsListSize()
        {
            return _storeApprovedProducts?.Count ?? 0;
        }

        public ShopProduct GetShopProductByExternalId(string externalId)
        {
            if (!externalId.IsNullOrEmpty() && _storeApprovedProducts.ContainsKey(externalId))
            {
                return _storeApprovedProducts[externalId];
            }
            return null;
        }

        public string GetFormattedPriceForProduct(string externalId)
        {
            if (externalId.IsNullOrEmpty() || !_storeApprovedProducts.ContainsKey(externalId))
            {
                return GET_FORMATTED_PRICE_ERROR_STRING;
            }


            string shopProductPrice = _storeApprovedProducts[externalId].Price;

            float productPrice;
            // Parsing uses the current culture. For example, "4.99" becomes "4.99", and 1234.5
            // becomes "1,234.50" under a culture that groups thousands with commas.
            if (Single.TryParse(shopProductPrice, out productPrice))
            {
                //being formatted to the closest cent
                return productPrice.ToString("n2");
            }

            return GET_FORMATTED_PRICE_ERROR_STRING;
        }

        public string GetCurrencyCodeForProduct(string externalId)
        {
            if (externalId.IsNullOrEmpty() || !_storeApprovedProducts.ContainsKey(externalId))
            {
                return CURRENCY_CODE;
            }
            return _storeApprovedProducts[externalId].CurrencyCode;
        }

        public bool DoesShopProductExist(string externalId)
        {
            return !externalId.IsNullOrEmpty() && _storeApprovedProducts.ContainsKey(externalId);
        }

        private void OnProductListUpdated(ProductListUpdatedEventArgs productListUpdatedEventArgs)
        {
            // On failure the dictionary is emptied, so every lookup then reports the product as
            // missing.
            if (productListUpdatedEventArgs.IsUpdatedSuccessfully)
            {
                var serverApprovedProducts = StoreProductDetailsListToShopProductsList(productListUpdatedEventArgs.StoreProductDetailList);

                RefreshStoreApprovedProducts(serverApprovedProducts);
                if (_isInitalizedPromise.IsPending())
                {
                    _isInitalizedPromise.Resolve();
                }
            }
            else
            {
                RefreshStoreApprovedProducts(new List<ShopProduct>());
                if (_isInitalizedPromise.IsPending())
                {
                    _isInitalizedPromise.Reject(new Exception(" productListUpdatedEventArgs was not updated succefully"));
                }
            }
        }

        private IList<ShopProduct> StoreProductDetailsListToShopProductsList(IList<StoreProductDetails> products)
        {
            var serverApprovedProducts = new List<ShopProduct>();
            // A null detail list produces an empty product list instead of throwing.
            if (products != null)
            {
                foreach (var productBaseDetails in products)
                {
                    serverApprovedProducts.Add(new ShopProduct(productBaseDetails.ProductId, productBaseDetails.Price, productBaseDetails.PriceCurrencyCode));
                }
            }
            return serverApprovedProducts;
        }

        private void RefreshStoreApprovedProducts(IList<ShopProduct> packages)
        {
            _storeApprovedProducts.Clear();
            foreach (var received in packages)
            {
                // The dictionary is cleared first, so only a repeated ID within the same list
                // makes Add throw.
                _storeApprovedProducts.Add(received.ID, received);
            }
        }
    }
}
