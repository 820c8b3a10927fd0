/// <summary>
/// The kind of a promo code reward (PromoCodeResponse, PromoNewsData).
/// </summary>
/// <remarks>No caller in src names a value.</remarks>
public enum PromoType
{
}
