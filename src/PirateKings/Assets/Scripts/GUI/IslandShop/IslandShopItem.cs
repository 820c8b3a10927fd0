using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.IslandShop
{
    /// <summary>
    /// One item of the island shop: the island item type it builds and its state (built to the top, the next to build,
    /// locked, damaged); tapping it buys it.
    /// </summary>
    public class IslandShopItem : MonoBehaviour
    {
        // An island item is built up in five levels
        public const int MaxItemLevel = 5;

        public IslandItemType IslandItemType;

        [SerializeField] private GameObject _vMarker;

        private IslandShopItemState _currentState;

        public IslandShopItemState CurrentState
        {
            get { return _currentState; }
        }

        public IslandItem Item { get; private set; }

        // Button handler: buys the item (its next level, or its repair)
        public void OnClick()
        {
            GetComponentInParent<IslandShop>().BuyItem(this);
        }

        public void SetItem(IslandItem item)
        {
            Item = item;
            _currentState = GetState(item);
            if (_vMarker != null)
            {
                _vMarker.SetActive(_currentState == IslandShopItemState.Owned);
            }
        }

        private static IslandShopItemState GetState(IslandItem item)
        {
            if (item == null) return IslandShopItemState.Locked;
            if (item.IsDamaged) return IslandShopItemState.Damaged;
            return item.Level >= MaxItemLevel ? IslandShopItemState.Owned : IslandShopItemState.Current;
        }
    }
}
