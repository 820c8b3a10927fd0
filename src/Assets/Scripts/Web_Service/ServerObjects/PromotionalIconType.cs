namespace Assets.Scripts.Web_Service.ServerObjects
{
    /// <summary>
    /// The kind of promotion a navigation icon shows (NavigationIconData.PromotionType).
    /// </summary>
    /// <remarks>No caller in src names a value.</remarks>
    public enum PromotionalIconType
    {
    }
}
