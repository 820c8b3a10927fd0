/*
 * Plain holder of title and text string pairs used for sharing attack damage, destroy and shield
 * outcomes, steals and promo popups.
 */
namespace PirateKings.Framework.DataTypes
{
    public class ShareGameLocalizedData
    {
        public string AttackDamageTitle;
        public string AttackDamageShareText;

        public string AttackDestroyTitle;
        public string AttackDestroyText;

        public string AttackShieldTitle;
        public string AttackShieldText;

        public string StealTitle;
        public string StealText;

        public string PromoPopupTitle;
        public string PromoPopupText;
    }
}
