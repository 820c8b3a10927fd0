/*
 * Two promo popup triggers; Intro is the zero default and NavButton is one.
 */
namespace PirateKings.Framework.DataTypes
{
    public enum PromoPopupTriggerType
    {
        Intro,
        NavButton
    }
}
