using UnityEngine;

/// <summary>
/// Base of an island's item slot: the item's type, level and state (normal or damaged), and the sprite names of
/// the items.
/// </summary>
public class ItemContainerBase : MonoBehaviour
{
    public enum ItemState
    {
        Empty,
        Normal,
        Damaged
    }

    public IslandItemType ItemType;

    public int Level { get; protected set; }

    public ItemState CurrentState { get; protected set; }

    /// <summary>
    /// The sprite name of an item at a level, damaged or not.
    /// </summary>
    public static string GetItemName(IslandItemType itemType, int level, bool isDamaged)
    {
        return string.Format("{0}_{1}{2}", itemType, level, isDamaged ? "_damaged" : string.Empty);
    }
}
