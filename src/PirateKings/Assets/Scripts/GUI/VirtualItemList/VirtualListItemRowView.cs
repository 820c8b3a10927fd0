/*
 * One row of the virtual list. Init creates columnCount cell views under this row, and Refresh
 * binds them left to right to a slice of the data, hiding any cells the slice does not reach.
 * Index is the data row the list has assigned to it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.VirtualItemList
{
    public abstract class VirtualListItemRowView<T> : MonoBehaviour
    {
        [SerializeField] private GameObject _listItemPrefab;
        private List<VirtualListItemView<T>> _itemsInRow;

        public RectTransform RectTransform { get; private set; }
        public int Index { get; set; }

        /// <summary>
        /// Awake runs on Instantiate for an active prefab, so RectTransform is ready when the list
        /// positions the row.
        /// </summary>
        private void Awake()
        {
            RectTransform = GetComponent<RectTransform>();
        }

        public void Init(int columnCount)
        {
            _itemsInRow = new List<VirtualListItemView<T>>(columnCount);

            for (int i = 0; i < columnCount; i++)
            {
                GameObject itemGameObject = Instantiate(_listItemPrefab);
                itemGameObject.transform.SetParent(transform);
                _itemsInRow.Add(itemGameObject.GetComponent<VirtualListItemView<T>>());
            }
        }

        public void Refresh(List<T> itemData)
        {
            for (int i = 0; i < _itemsInRow.Count; i++)
            {
                // A 2-item slice in a 3-column row shows two cells and hides the third.
                if (itemData.Count < i + 1)
                {
                    _itemsInRow[i].gameObject.SetActive(false);
                }
                else
                {
                    _itemsInRow[i].gameObject.SetActive(true);
                    _itemsInRow[i].Refresh(itemData[i]);
                }
            }
        }
    }
}
