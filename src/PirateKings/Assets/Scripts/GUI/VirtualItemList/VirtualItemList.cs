/*
 * Shows a long list of T with a small fixed pool of row views that are recycled as the user
 * scrolls. Init stores the data, builds the pool on first use, and sizes the scroll panel to the
 * height of all rows. Scroll events call ReorderItems, which shifts the pooled rows by the
 * scrolled fraction of a row and gives them new row indices. RefreshItems then binds each row to
 * its slice of the data. RefreshItems relies on the pool and data that Init sets up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.VirtualItemList
{
    public abstract class VirtualItemList<T> : MonoBehaviour
    {
        /// <summary>
        /// This is the pool size. It is read once, when the pool is created.
        /// </summary>
        [Range(1, 100)]
        [SerializeField] private int _viewItemsCount = 10;
        [Range(1, 10)]
        [SerializeField] private int _columnCount = 1;
        [SerializeField] private GameObject _listRowItemPrefab;
        [SerializeField] private RectTransform _scrollPanelRectTransform;
        [SerializeField] private RectTransform _itemsContainer;

        private List<T> _listData;
        /// <summary>
        /// Height of one row, read from the row prefab. Every scroll calculation multiplies or
        /// divides by it.
        /// </summary>
        private float _listItemHeight;
        private VirtualListItemRowView<T>[] _listRowViewItemsRow;
        /// <summary>
        /// The top row index at the last reorder. Data is rebound only when it changes.
        /// </summary>
        private int _firstItemIndex;
        private int _rowCount;

        public void Init(List<T> listData)
        {
            _listData = listData;

            // The pool is built once and reused by later Init calls. Column count or pool size
            // changes made after that have no effect.
            if (_listRowViewItemsRow == null)
            {
                CreateItems();
            }

            // For example, 23 items in 3 columns give ceil(7.67) = 8 rows.
            _rowCount = Mathf.CeilToInt((float)_listData.Count / (float)_columnCount);

            // The panel is as tall as all rows plus the container's vertical offsets. This gives
            // the scroll range that the small pool alone could not.
            _scrollPanelRectTransform.sizeDelta = new Vector2(0, _rowCount * _listItemHeight - _itemsContainer.offsetMax.y + _itemsContainer.offsetMin.y);
            ResetScrollPosition();
            RefreshItems();
        }

        public void RefreshItems()
        {
            foreach (var item in _listRowViewItemsRow)
            {
                int index = item.Index;

                if (index < _rowCount)
                {
                    item.gameObject.SetActive(true);
                    List<T> itemData = null;
                    // Every row except the last is full. The last row takes the remainder: with 23
                    // items in 3 columns, row 7 gets items 21 and 22.
                    if (_listData.Count % _columnCount == 0 || index < _rowCount - 1)
                    {
                        itemData = _listData.GetRange(index * _columnCount, _columnCount);
                    }
                    else
                    {
                        itemData = _listData.GetRange(index * _columnCount, _listData.Count % _columnCount);
                    }
                    item.Refresh(itemData);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        public void ScrollToPosition(int itemIndex)
        {
            var scrollviewHeight = _scrollPanelRectTransform.sizeDelta.y;
            var itemPositionY = itemIndex * _listItemHeight;
            var itemsContainerHeight = _itemsContainer.rect.height;

            // An offset within the first screenful scrolls to the top. Otherwise the scroll never
            // goes past the end: with rows of 100, a container of 500 and a panel of 2000, index
            // 18 gives min(1500, 1800) = 1500.
            if (itemPositionY < itemsContainerHeight)
            {
                ResetScrollPosition();
            }
            else
            {
                var y = Mathf.Min(scrollviewHeight - itemsContainerHeight, itemPositionY);
                _scrollPanelRectTransform.anchoredPosition = new Vector2(_scrollPanelRectTransform.anchoredPosition.x, y);
            }

            // Reorders at once, so the rows match the new position without waiting for a scroll
            // event.
            ReorderItems();
        }

        private void ResetScrollPosition()
        {
            _scrollPanelRectTransform.anchoredPosition = new Vector2(_scrollPanelRectTransform.anchoredPosition.x, 0);
        }

        private void CreateItems()
        {
            _listItemHeight = _listRowItemPrefab.GetComponent<RectTransform>().rect.height;
            _listRowViewItemsRow = new VirtualListItemRowView<T>[_viewItemsCount];

            for (int i = 0; i < _viewItemsCount; i++)
            {
                var item = Instantiate(_listRowItemPrefab).GetComponent<VirtualListItemRowView<T>>();
                item.Init(_columnCount);
                _listRowViewItemsRow[i] = item;
                // Passing false keeps the prefab's local layout under the container. Each row
                // starts one row height below the previous one.
                _listRowViewItemsRow[i].transform.SetParent(_itemsContainer, false);
                _listRowViewItemsRow[i].name += i;
                _listRowViewItemsRow[i].Index = i;
                _listRowViewItemsRow[i].RectTransform.anchoredPosition = new Vector2(_listRowViewItemsRow[i].RectTransform.anchoredPosition.x, -i * _listItemHeight);
            }
        }

        private void ReorderItems()
        {
            // Guards against calls made before Init and against an empty list.
            if (_listData == null || _listData.Count == 0)
            {
                return;
            }

            // Finds the top row and how much of it is already scrolled. With rows of 100 and a
            // scroll of 250, row 2 is first and every row moves up by 50.
            int firstItemIndex = Mathf.FloorToInt(_scrollPanelRectTransform.anchoredPosition.y / _listItemHeight);
            firstItemIndex = Mathf.Clamp(firstItemIndex, 0, _listData.Count - 1);
            float upperItemRemainderOffset = _scrollPanelRectTransform.anchoredPosition.y % _listItemHeight;

            for (int i = 0; i < _viewItemsCount; i++)
            {
                var item = _listRowViewItemsRow[i];
                item.RectTransform.anchoredPosition = new Vector2(0, -_listItemHeight * i + upperItemRemainderOffset);
                item.Index = i + firstItemIndex;
            }

            // Positions and indices change on every scroll event, but data is rebound only when a
            // new row reaches the top.
            if (_firstItemIndex != firstItemIndex)
            {
                _firstItemIndex = firstItemIndex;
                RefreshItems();
            }
        }

        /// <summary>
        /// The argument is ignored, and the position is read from the scroll panel. The two handler
        /// signatures fit a Vector2 and a float UnityEvent.
        /// </summary>
        public void OnScrollValueChanged(Vector2 value)
        {
            ReorderItems();
        }

        public void OnScollBarValueChanged(float value)
        {
            ReorderItems();
        }
    }
}
