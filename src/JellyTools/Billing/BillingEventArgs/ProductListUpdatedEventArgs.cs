using System.Collections.Generic;
using JellyTools.Billing.ProductObject;

namespace JellyTools.Billing.BillingEventArgs
{
    /// <summary>
    ///     The store's answer to a product list update: the products it sells (with prices) and the purchases
    ///     the user owns that were not consumed yet.
    /// </summary>
    public class ProductListUpdatedEventArgs
    {
        public ProductListUpdatedEventArgs(bool isUpdatedSuccessfully, List<TransactionProduct> userOwnedProducts,
            List<StoreProductDetails> storeProductDetailList, string errorMessage)
        {
            IsUpdatedSuccessfully = isUpdatedSuccessfully;
            UserOwnedProducts = userOwnedProducts;
            StoreProductDetailList = storeProductDetailList;
            ErrorMessage = errorMessage;
        }

        public bool IsUpdatedSuccessfully { get; private set; }
        public List<TransactionProduct> UserOwnedProducts { get; private set; }
        public List<StoreProductDetails> StoreProductDetailList { get; private set; }
        public string ErrorMessage { get; private set; }
    }
}
