namespace Assets.Scripts.Web_Service.ServerObjects
{
    /// <summary>
    /// The kind of a navigation icon (NavigationIconData.Type).
    /// </summary>
    /// <remarks>No caller in src names a value.</remarks>
    public enum NavigationIconType
    {
    }
}
