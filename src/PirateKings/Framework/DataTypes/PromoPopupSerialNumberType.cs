/*
 * Two promo popup variants: PopupA is zero and PopupB is one.
 */
namespace PirateKings.Framework.DataTypes
{
    public enum PromoPopupSerialNumberType
    {
        PopupA,
        PopupB
    }
}
