namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
    /// <summary>
    /// Where a pirate avatar chest came from (BuyPirateAvatarResponse.Origin).
    /// </summary>
    public enum PirateAvatarChestOrigin
    {
        Buy,
        PirateCredit,
        WoodenChest,
        Popup,
        Tutorial,
        Support
    }
}
