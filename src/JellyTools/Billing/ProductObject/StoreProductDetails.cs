/*
 * Describes a store product with every value kept as a string, price included, and all values
 * fixed at construction. ToString lays the values out one per line for logs. Two static methods
 * build fake details with fixed USD prices. The editor engine builds its product list with one of
 * them.
 */
using System.Text;

namespace JellyTools.Billing.ProductObject
{
    /// <summary>
    ///     Defines the details of a product that is being sold in a store.
    /// </summary>
    public class StoreProductDetails
    {
        public StoreProductDetails(string productId, string title, string description, string price,
            string priceCurrencyCode,
            string formattedPrice)
        {
            ProductId = productId;
            Title = title;
            Description = description;
            Price = price;
            PriceCurrencyCode = priceCurrencyCode;
            FormattedPrice = formattedPrice;
        }

        public string ProductId { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public string Price { get; private set; }
        public string PriceCurrencyCode { get; private set; }
        public string FormattedPrice { get; private set; }

        /// <summary>
        /// Each field gets its own labelled line. A null field prints just its label, because
        /// concatenating null adds nothing.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[StoreProductDetails]");
            sb.AppendLine("ProductId: " + ProductId);
            sb.AppendLine("Title: " + Title);
            sb.AppendLine("Description: " + Description);
            sb.AppendLine("Price: " + Price);
            sb.AppendLine("PriceCurrencyCode: " + PriceCurrencyCode);
            sb.AppendLine("FormattedPrice: " + FormattedPrice);
            return sb.ToString();
        }

        /// <summary>
        /// For example, "gems_10" gives title "gems_10", description "Fake description for
        /// gems_10", price "5.00", currency code "USD", and formatted price "5.00 USD".
        /// </summary>
        public static StoreProductDetails CreateFakeProductDetails(string productId)
        {
            var title = productId;
            var description = "Fake description for " + productId;
            var price = "5.00";
            var currencyCode = "USD";
            // The formatted price is the price followed by a space and the currency code, with no
            // currency symbol.
            var currency = price + " " + currencyCode;

            var productDetails = new StoreProductDetails(productId, title, description, price, currencyCode, currency);
            return productDetails;
        }

        /// <summary>
        /// Takes no id. The fixed string "vendor_package_sale" serves as both product id and title,
        /// with price "2.00" and formatted price "2.00 USD".
        /// </summary>
        public static StoreProductDetails CreateFakeSaleProductDetails()
        {
            var title = "vendor_package_sale";
            var description = "Fake description for a sale product";
            var price = "2.00";
            var currencyCode = "USD";
            var currency = price + " " + currencyCode;

            var productDetails = new StoreProductDetails(title, title, description, price, currencyCode, currency);
            return productDetails;
        }
    }
}
