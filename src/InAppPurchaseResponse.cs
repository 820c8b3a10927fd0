/// <summary>
/// Purchase reply with item, package, transaction and upsale identifiers as strings, plus a
/// TransactionResponseCodeType result code.
/// </summary>
public class InAppPurchaseResponse : BaseServerResponse
{
    public string                       PremiumItemId;
    public string                       PackageName;
    public string                       TransactionId;
    public string                       UpsaleId;
    public TransactionResponseCodeType  ResponseCode;
}
