/// <summary>
/// The outcome of an attack on an island item.
/// </summary>
public enum AttackResult
{
    Shield,
    DamagedItem,
    DestroyedItem
}
