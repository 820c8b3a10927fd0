/*
 * Shows one island from the server's image: Awake maps each serialized item container by its item
 * type, and SetItems walks every IslandItemType, giving the matching container its item, level and
 * a position raised by level. SetItems is a coroutine that handles one item type per frame,
 * updating a progress value that GetIslandLoadProgress reports and calling onLoaded at the end.
 * IslandObject keeps the last image given, so DestroyAllItems can empty the containers and Rebuild
 * can lay them out again from that image. The flag, avatar, stars, animator and position helpers
 * each act only on their serialized object and skip it when unset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An island on screen: the player's own, the attacked one or a viewed one. Holds an item container for each item
/// type (animals, artifacts, building, nature, ships), the owner's flag and avatar, and the shield dome. The items
/// are set from the server's image of the island (PlayerIsland).
/// </summary>
public class Island : MonoBehaviour
{
    public enum IslandType
    {
        MyIsland,
        AttackIsland,
        ViewIsland
    }

    /// <summary>
    /// IslandManager.DidFinishMaxIsland compares the player's island level against this; it is
    /// static and writable, so every island shares one value.
    /// </summary>
    public static int MaxIslandLevel = 100;

    #region Serialized

    public IslandType Type;
    public Shield Shield;
    [SerializeField] private ItemContainer[] _itemContainers;
    [SerializeField] private Renderer _flagRenderer;
    [SerializeField] private GameObject _avatar;
    [SerializeField] private Animator _animator;
    [SerializeField] private ParticleSystem _stars;
    [SerializeField] private Vector3 _itemLevelOffset = new Vector3(0f, 0.1f, 0f);
    [SerializeField] private Vector3 _movedOffset = new Vector3(0f, 0f, 20f);

    #endregion

    #region Members

    /// <summary>
    /// Built in Awake from _itemContainers, and read by the item-type indexer.
    /// </summary>
    private readonly Dictionary<IslandItemType, ItemContainer> _containers = new Dictionary<IslandItemType, ItemContainer>();
    /// <summary>
    /// Starts at 1 so an island that was never loaded reports itself as fully loaded.
    /// </summary>
    private float _loadProgress = 1f;
    private Vector3 _startPosition;

    #endregion

    #region Properties

    public PlayerIsland IslandObject { get; private set; }

    public int CurrentLevel
    {
        get { return IslandObject != null ? IslandObject.Level : 0; }
    }

    public bool HasItems
    {
        get
        {
            if (IslandObject == null) return false;
            // Only a non-null item with a level above 0 counts, so an image whose items are all
            // level 0 has no items.
            foreach (IslandItem item in IslandObject)
            {
                if (item != null && item.Level > 0) return true;
            }

            return false;
        }
    }

    public ItemContainer this[IslandItemType itemType]
    {
        get
        {
            ItemContainer container;
            // An item type with no registered container gives null, and every caller checks for
            // it.
            _containers.TryGetValue(itemType, out container);
            return container;
        }
    }

    public SimplePlayer Owner { get; private set; }

    #endregion

    #region Unity

    protected virtual void Awake()
    {
        // Captured once, so MoveIsland and ReturnIsland always place the island relative to this
        // position.
        _startPosition = transform.localPosition;
        if (_itemContainers == null) return;
        foreach (ItemContainer container in _itemContainers)
        {
            if (container != null)
            {
                // If two containers share an ItemType, the later one in the array replaces the
                // earlier.
                _containers[container.ItemType] = container;
            }
        }
    }

    #endregion

    #region Public

    public IEnumerator SetItems(PlayerIsland island, Action onLoaded)
    {
        IslandObject = island;
        _loadProgress = 0f;

        if (island != null)
        {
            int loaded = 0;
            foreach (IslandItemType itemType in Enum.GetValues(typeof(IslandItemType)))
            {
                ItemContainer container = this[itemType];
                IslandItem item = island[itemType];
                // A type with no container or no item is skipped, but it still counts toward the
                // progress below.
                if (container != null && item != null)
                {
                    container.SetItem(item, Type, GetItemPosition(itemType, item.Level));
                }

                loaded++;
                // With the five item types, progress goes 0.2, 0.4, 0.6, 0.8 and 1.0, one step
                // each frame.
                _loadProgress = (float)loaded / Enum.GetValues(typeof(IslandItemType)).Length;
                yield return null;
            }
        }

        // A null island skips the loop and goes straight to fully loaded.
        _loadProgress = 1f;
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    // The rebuild promotion: the items disappear while the promotion loads, then are built again
    public void DestroyAllItems()
    {
        foreach (ItemContainer container in _containers.Values)
        {
            // Level 0 puts each container in the Empty state and hides its sprite; IslandObject is
            // left as it was, so Rebuild can restore the items.
            container.SetItem(new IslandItem(false, 0), Type, GetItemPosition(container.ItemType, 0));
        }
    }

    public void Rebuild()
    {
        // This reuses the stored image and passes no callback, and progress falls back to 0 until
        // the coroutine finishes.
        StartCoroutine(SetItems(IslandObject, null));
    }

    public float GetIslandLoadProgress()
    {
        return _loadProgress;
    }

    public Vector3 GetItemPosition(IslandItemType itemType, int level)
    {
        ItemContainer container = this[itemType];
        Vector3 basePosition = container != null ? container.transform.position : transform.position;
        // With the default offset of (0, 0.1, 0), a level 3 item sits 0.3 above its container, or
        // above the island when that type has no container.
        return basePosition + _itemLevelOffset * level;
    }

    public void PlayAttackAnimation(AttackResult result, Vector3 hitPoint, IslandItemType attackedItem)
    {
        if (_animator != null)
        {
            // A Shield result fires "ShieldHit" and any other result fires "ItemHit".
            _animator.SetTrigger(result == AttackResult.Shield ? "ShieldHit" : "ItemHit");
        }
    }

    public void SetFlag(Texture flagTexture)
    {
        if (_flagRenderer != null && flagTexture != null)
        {
            _flagRenderer.material.mainTexture = flagTexture;
        }
    }

    public void InitializeFlag(bool show)
    {
        if (_flagRenderer != null)
        {
            _flagRenderer.gameObject.SetActive(show);
        }
    }

    public void ShowFlag()
    {
        InitializeFlag(true);
    }

    public void ShowAvatar(SimplePlayer owner)
    {
        Owner = owner;
        if (_avatar != null) _avatar.SetActive(true);
    }

    public void HideAvatar()
    {
        if (_avatar != null) _avatar.SetActive(false);
    }

    public void CollectAllStars(bool animate)
    {
        if (_stars != null)
        {
            if (animate) _stars.Play();
            else _stars.Clear();
        }
    }

    // Moves the island away (sailing to the next island) and back
    public void MoveIsland(bool animate)
    {
        // The offset is added to the start position, not to the current one, so calling this twice
        // leaves the island in the same place.
        transform.localPosition = _startPosition + _movedOffset;
    }

    public void ReturnIsland(bool animate)
    {
        transform.localPosition = _startPosition;
    }

    #endregion
}
