/*
 * Enumerates the offers a promotional popup's button can act on, such as purchases, stores,
 * Facebook actions, screens to open and sharing. No value has an explicit number, so each one's
 * integer is its position.
 */
namespace Assets.Scripts.Web_Service.ServerObjects
{
    /// <summary>
    /// What a promotional (CRM) popup offers; its button acts on it.
    /// </summary>
    public enum PromotionalPopupType
    {
        /// <summary>
        /// At position 0, so it is the value of an unset field of this type.
        /// </summary>
        None,
        InAppPurchase,
        SpecialBundleSale,
        RebuildIsland,
        FacebookFriendsPermission,
        FacebookConnect,
        RewardedVideo,
        NoButton,
        Redirect,
        ClosePopup,
        AppStore,
        CashStore,
        SpinStore,
        IslandShop,
        Island,
        OpenMap,
        OpenMyPirates,
        Powerups,
        Tournament,
        Challenge,
        Daily,
        Gifts,
        Invite,
        InviteMaties,
        MyMaties,
        Like,
        Share,
        Settings,
        Profile,
        Offerwall
    }
}
