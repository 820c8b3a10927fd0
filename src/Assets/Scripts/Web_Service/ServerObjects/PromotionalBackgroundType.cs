namespace Assets.Scripts.Web_Service.ServerObjects
{
    /// <summary>
    /// The background shown behind a promotional popup.
    /// </summary>
    public enum PromotionalBackgroundType
    {
        Black,
        Gray,
        Transparent
    }
}
