namespace Assets.Scripts.Utils
{
    /// <summary>
    /// The kind of an attack (AttackNewsData.Type).
    /// </summary>
    /// <remarks>No caller in src names a value.</remarks>
    public enum AttackType
    {
    }
}
