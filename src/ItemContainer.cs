using UnityEngine;

/// <summary>
/// An island's item slot: shows the item (its sprite by type, level and damage) at its position on the island.
/// </summary>
public class ItemContainer : ItemContainerBase
{
    [SerializeField] private tk2dSprite _sprite;

    public tk2dSprite Sprite
    {
        get
        {
            if (_sprite == null)
            {
                _sprite = GetComponentInChildren<tk2dSprite>();
            }
            return _sprite;
        }
    }

    public Island.IslandType IslandType { get; private set; }

    public void SetItem(IslandItem item, Island.IslandType islandType, Vector3 position, bool animate = false)
    {
        IslandType = islandType;
        Level = item != null ? item.Level : 0;
        CurrentState = Level <= 0 ? ItemState.Empty : (item.IsDamaged ? ItemState.Damaged : ItemState.Normal);

        if (Sprite != null)
        {
            Sprite.gameObject.SetActive(CurrentState != ItemState.Empty);
            if (CurrentState != ItemState.Empty)
            {
                Sprite.SetSprite(GetItemName(ItemType, Level, CurrentState == ItemState.Damaged));
            }
            Sprite.transform.position = position;
        }
    }
}
