using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.IslandShop
{
    /// <summary>
    /// The island shop: a bar that slides up over the player's island with one shop item for each island item type,
    /// set from the player's island (each item's next level, or a repair when damaged).
    /// </summary>
    public class IslandShop : MonoBehaviour
    {
        public GameObject TopBar;
        [SerializeField] private IslandShopItem[] _items;
        [SerializeField] private GameObject _shopRoot;
        [SerializeField] private float _slideTime = 0.3f;

        private PlayerIsland _island;

        public bool IsOpen { get; private set; }

        public IEnumerator UpdateShop(PlayerIsland island)
        {
            _island = island;
            if (_items != null && island != null)
            {
                foreach (IslandShopItem item in _items)
                {
                    if (item != null)
                    {
                        item.SetItem(island[item.IslandItemType]);
                    }
                }
            }

            yield return null;
        }

        public IslandShopItem ReturnItem(IslandItemType itemType, int index)
        {
            var matches = new List<IslandShopItem>();
            if (_items != null)
            {
                foreach (IslandShopItem item in _items)
                {
                    if (item != null && item.IslandItemType == itemType)
                    {
                        matches.Add(item);
                    }
                }
            }

            return index < matches.Count ? matches[index] : null;
        }

        public int GetItemBalance()
        {
            return _island != null ? _island.GetItemBalance() : 0;
        }

        public void SlideOpen()
        {
            StartCoroutine(SetIslandShopVisibility(true));
        }

        public void WaitSlideClose()
        {
            StartCoroutine(SetIslandShopVisibility(false));
        }

        public IEnumerator SetIslandShopVisibility(bool isVisible)
        {
            if (_shopRoot != null && isVisible)
            {
                _shopRoot.SetActive(true);
            }

            yield return new WaitForSeconds(_slideTime);

            IsOpen = isVisible;
            if (_shopRoot != null && !isVisible)
            {
                _shopRoot.SetActive(false);
            }
        }
    }
}
