/*
 * Popup payload holding a premium item and the message text shown with it, both fixed at
 * construction.
 */
namespace PirateKings.Framework.DataTypes
{
    public class TriggeredPromoPopupData : PopupData
    {
        public TriggeredPromoPopupData(PremiumItem premiumItem, string messageText)
        {
            PremiumItem = premiumItem;
            MessageText = messageText;
        }
        public PremiumItem PremiumItem { get; private set; }
        public string MessageText { get; private set; }
    }
}
