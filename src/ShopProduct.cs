/// <summary>
/// A product the app store approved: its id (the external id), price and currency code.
/// </summary>
public class ShopProduct
{
    public ShopProduct(string id, string price, string currencyCode)
    {
        ID = id;
        Price = price;
        CurrencyCode = currencyCode;
    }

    public string ID { get; private set; }
    public string Price { get; private set; }
    public string CurrencyCode { get; private set; }
}
