/*
 * Three promo popup outcomes; Close is zero and so is the default.
 */
namespace PirateKings.Framework.DataTypes
{
    public enum PromoPopupActionTakenType
    {
        Close,
        Commit,
        FriendPermissionsGranted
    }
}
