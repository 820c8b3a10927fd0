namespace Assets.Scripts.Web_Service.ServerObjects
{
    /// <summary>
    /// Who gets the gift of a PromoGift popup (PromotionalPopupData.GiftType).
    /// </summary>
    /// <remarks>No caller in src names a value.</remarks>
    public enum PromotionalPopupGiftType
    {
    }
}
