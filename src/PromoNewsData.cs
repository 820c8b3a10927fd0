/// <summary>
/// Pairs a promo type with a long amount and has no behavior.
/// </summary>
public class PromoNewsData
{
    public PromoType Type;
    public long      Amount;
}
