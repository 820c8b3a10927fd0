/// <summary>
/// Response adding a PurchaseID string to the inherited base fields.
/// </summary>
public class FacebookPrePurchaseResponse : BaseServerResponse
{
    public string PurchaseID;
}
