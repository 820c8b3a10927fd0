/// <summary>
/// A premium item offered on a trigger (the store or the native store closed without a purchase), from the login
/// response: the item and the store type it's sold as.
/// </summary>
public class TriggeredSalePremiumItem
{
    public PremiumItem PremiumItem;
    public InAppType Type;
}
