/*
 * Seven purchase trigger values with no explicit numbers, so Store is 0 and Login is 6.
 */
namespace PirateKings.InAppPurchase
{
    public enum PurchaseTriggerType
    {
        Store,
        Popup,
        PromoPopup,
        PromotionUpsell,
        PowerupNavButton,
        MyIslands,
        Login
    }
}
