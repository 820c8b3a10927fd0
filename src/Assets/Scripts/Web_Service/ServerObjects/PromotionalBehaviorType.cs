namespace Assets.Scripts.Web_Service.ServerObjects
{
    /// <summary>
    /// How a promotional popup behaves (PromotionalPopupData.Behavior).
    /// </summary>
    /// <remarks>No caller in src names a value.</remarks>
    public enum PromotionalBehaviorType
    {
    }
}
