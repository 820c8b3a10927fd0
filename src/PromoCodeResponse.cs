/// <summary>
/// Response with a PromoType kind and a long Amount beside the base fields.
/// </summary>
public class PromoCodeResponse : BaseServerResponse
{
	public PromoType PromoType;
	public long Amount;
}
