/*
 * Runs a scrolling leaderboard that uses a small fixed pool of row objects for any number of
 * players, moving and renumbering rows as the user scrolls. Init creates the pool once, sizes the
 * scroll content for the logical count, resets the scroll and asks the ItemNeedRefresh listeners
 * to fill each row; the bool argument marks overlay rows. Scroll callbacks call ReorderItems,
 * which shifts the pool, assigns indexes and backgrounds and decides whether the pinned top or
 * bottom copy of the selected player's row should show. LateUpdate then applies those visibility
 * flags each frame. Row clicks are forwarded through ItemClicked.
 */
using JellyTools.Extensions;

namespace PirateKings.Assets.Scripts.GUI.TopWoodBar.Leaderboard
{
    using PirateKings.Game.PirateKingsServer;
    
    public class LeaderboardItemList : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Listeners bind data to a row from its Index; the second argument is true for the two
        /// pinned overlay rows.
        /// </summary>
        public event System.Action<LeaderBoardItem, bool> ItemNeedRefresh;
        public event System.Action<SimplePlayer, int> ItemClicked;

        [UnityEngine.SerializeField]
        private UnityEngine.Sprite _anyPlayerBg;
        [UnityEngine.SerializeField]
        private UnityEngine.Sprite _myPlayerBg;
        [UnityEngine.SerializeField]
        private float _maxMarginFromTitle = 120;
        [UnityEngine.SerializeField]
        private float _minMarginFromTitle = 35;
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform _scrollPanelRectTransform;
        [UnityEngine.SerializeField, UnityEngine.Range(1, 100)]
        private int _itemsCount = 10;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject _listItemPrefab;
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform _topOverlay;
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform _bottomOverlay;
        [UnityEngine.SerializeField]
        private float _bottomOverlayItemHeight = 120;
        [UnityEngine.SerializeField]
        private float _bottomOverlayItemMargin = 15;
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform _bottomOverlayScrollHider;
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform _topOverlayScrollHider;
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform _itemsContainer;

        private LeaderBoardItem[] _items;
        private int _firstItemIndex;
        private int _selectedIndex;
        private int _logicalItemCount;
        private float _listItemHeight;
        private LeaderBoardItem _bottomOverlayItem;
        private LeaderBoardItem _topOverlayItem;
        private bool _isBottomOverlayActive;
        private bool _isTopOverlayActive;
        private bool _isInitialized;

        /// <summary>
        /// logicalCount is the number of leaderboard entries; selectedIndex is the local player's
        /// position, and a negative value means there is no row to highlight or pin.
        /// </summary>
        public void Init(int logicalCount, int selectedIndex)
        {
            _logicalItemCount = logicalCount;
            _selectedIndex = selectedIndex;
            
            if (_items == null)
            {
                CreateItemsAndRegister();
            }

            // Content height is one row per entry plus the top margin. With 50 entries, 120-unit
            // rows and a 120 margin, that is 6120.
            _scrollPanelRectTransform.sizeDelta = new UnityEngine.Vector2(0, _logicalItemCount * _listItemHeight + _maxMarginFromTitle);

            // A negative index also counts as within the list here; only an index past the end
            // adds a full row height for the bottom overlay instead of the small margin.
            bool withinLogicalCount = _selectedIndex < logicalCount;
            
            _scrollPanelRectTransform.sizeDelta +=
                new UnityEngine.Vector2(0, withinLogicalCount ? _bottomOverlayItemMargin : _bottomOverlayItemHeight);

            ResetScrollPosition();

            RefreshItems();

            SetOverlayItems();

            _isInitialized = true;
        }

        private void ResetScrollPosition()
        {
            _scrollPanelRectTransform.anchoredPosition = new UnityEngine.Vector2(_scrollPanelRectTransform.anchoredPosition.x, 0);
            _topOverlay.gameObject.SetActive(false);
        }

        private void RefreshItems()
        {
            foreach (LeaderBoardItem item in _items)
            {
                if (item.Index < _logicalItemCount)
                {
                    item.gameObject.SetActive(true);
                    ItemNeedRefresh.SafeInvoke(item, false);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        private void CreateItemsAndRegister()
        {
            // The row height is read from the prefab once and is used for all spacing and index
            // arithmetic.
            _listItemHeight = _listItemPrefab.GetComponent<UnityEngine.RectTransform>().rect.height;

            _items = new LeaderBoardItem[_itemsCount];
            for (int i = 0; i < _itemsCount; i++)
            {
                UnityEngine.GameObject newItem = UnityEngine.Object.Instantiate(_listItemPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
                _items[i] = newItem.GetComponent<LeaderBoardItem>();
                // This captures the ItemClicked handlers present at this moment, so listeners must
                // subscribe before the first Init to receive row clicks.
                _items[i].Clicked += ItemClicked;
                _items[i].transform.SetParent(_itemsContainer, false);
                // Rows are stacked downward one height apart: with 120-unit rows, row 2 starts at
                // y = -240.
                _items[i].RectTransform.anchoredPosition = new UnityEngine.Vector2(_items[i].RectTransform.anchoredPosition.x, -i * _listItemHeight);
                _items[i].name += i;
                _items[i].Index = i;
            }

            // The two overlay rows also forward their clicks through ItemClicked.
            LeaderBoardItem topItem = _topOverlay.GetComponentInChildren<LeaderBoardItem>();
            LeaderBoardItem bottomItem = _bottomOverlay.GetComponentInChildren<LeaderBoardItem>();

            topItem.Clicked += ItemClicked;
            bottomItem.Clicked += ItemClicked;
        }

        private void SetOverlayItems()
        {
            if (_selectedIndex < 0)
            {
                _topOverlay.gameObject.SetActive(false);
                _bottomOverlay.gameObject.SetActive(false);
                return;
            }
            
            // Inactive children are included because the overlays may be hidden at this point.
            _topOverlayItem = _topOverlay.GetComponentInChildren<LeaderBoardItem>(true);
            _bottomOverlayItem = _bottomOverlay.GetComponentInChildren<LeaderBoardItem>(true);
            _topOverlayItem.Index = _selectedIndex;
            _bottomOverlayItem.Index = _selectedIndex;
            ItemNeedRefresh.SafeInvoke(_topOverlayItem, true);
            ItemNeedRefresh.SafeInvoke(_bottomOverlayItem, true);
        }

        private void ReorderItems()
        {
            // Scroll events can fire before Init has built the rows and set the counts.
            if (!_isInitialized)
            {
                return;
            }
            
            // Slides the rows up as the title margin closes and stops once the margin reaches its
            // minimum. With margins of 120 and 35, a scroll of 0 gives -120, a scroll of 85 gives
            // -35, and any larger scroll stays at -35.
            float pixelsChangedToY = UnityEngine.Mathf.Clamp(_scrollPanelRectTransform.anchoredPosition.y - _maxMarginFromTitle, -_maxMarginFromTitle, -_minMarginFromTitle);
           _itemsContainer.anchoredPosition = new UnityEngine.Vector2(0, pixelsChangedToY);

            // The first entry to show is the scroll distance past the collapsed margin divided by
            // the row height: with 120-unit rows, a scroll of 325 gives floor(240 / 120) = 2.
            int firstRealItemIndex = UnityEngine.Mathf.FloorToInt((_scrollPanelRectTransform.anchoredPosition.y - _maxMarginFromTitle + _minMarginFromTitle)
                                                                  / _listItemHeight);
            firstRealItemIndex = UnityEngine.Mathf.Clamp(firstRealItemIndex, 0, _logicalItemCount - 1);
            // The leftover part of a row shifts every pooled row up by the same amount, and the
            // indexes advance by one each time a full row has scrolled. A scroll of 385 gives 300
            // % 120 = 60.
            float itemYOffset =
                (_scrollPanelRectTransform.anchoredPosition.y - _maxMarginFromTitle + _minMarginFromTitle)
                % _listItemHeight;
            LeaderBoardItem playerItem = null;

            // This is true while the scroll is still inside the collapsing margin range, under 85
            // in the example above; in that range the rows get no extra shift.
            bool isBottomOfList = pixelsChangedToY < -_minMarginFromTitle;

            for (int i = 0; i < _itemsCount; i++)
            {
                LeaderBoardItem item = _items[i];
                
                if (isBottomOfList)
                {
                    itemYOffset = 0;
                    
                    // This compares the pool slot to the selected index, so the overlay rows are
                    // rebound only when the selected entry falls within the first _itemsCount
                    // positions.
                    if (i == _selectedIndex)
                    {
                        RefreshOverlayItems();
                    }
                    
                }
                
                item.RectTransform.anchoredPosition = new UnityEngine.Vector2(0, -_listItemHeight * i + itemYOffset);
                item.Index = i + firstRealItemIndex;
                item.SetBackgroundImage(item.Index == _selectedIndex ? _myPlayerBg : _anyPlayerBg);

                // Finds the pooled row now showing the local player, if any, to decide below
                // whether an overlay must stand in for it.
                if (item.Index == _selectedIndex && item.Index < _logicalItemCount)
                {
                    playerItem = item;
                }
            }

            bool playerHasGoneTooLow = playerItem != null && playerItem.transform.position.y < _bottomOverlay.position.y;
            // The bottom copy is shown when the player's row is further down than the visible
            // rows, or when it is on screen but has scrolled below the bottom overlay's world
            // position.
            _isBottomOverlayActive = (playerItem == null && firstRealItemIndex < _selectedIndex) || playerHasGoneTooLow;
            // The top copy is shown when the player's entry is at or above the first visible row,
            // but not while the scroll is inside the margin range.
            _isTopOverlayActive = _selectedIndex <= firstRealItemIndex && _selectedIndex >= 0 && !isBottomOfList;
            
            // Rows are rebound only when the first visible index changes, not on every scroll
            // pixel.
            if (_firstItemIndex != firstRealItemIndex)
            {
                _firstItemIndex = firstRealItemIndex;
                RefreshItems();
            }
        }

        private void SetOverlayItemsVisibilty(bool isBottomOverlayActive, bool isTopOverlayActive)
        {
            _bottomOverlay.gameObject.SetActive(isBottomOverlayActive);
            _bottomOverlayScrollHider.gameObject.SetActive(isBottomOverlayActive);
            
            _topOverlay.gameObject.SetActive(isTopOverlayActive);
            _topOverlayScrollHider.gameObject.SetActive(isTopOverlayActive);
        }

        /// <summary>
        /// Visibility is applied here once per frame from the flags computed by the scroll
        /// callbacks.
        /// </summary>
        private void LateUpdate()
        {
            SetOverlayItemsVisibilty(_isBottomOverlayActive, _isTopOverlayActive);
        }

        private void RefreshOverlayItems()
        {
            ItemNeedRefresh.SafeInvoke(_topOverlayItem, true);
            ItemNeedRefresh.SafeInvoke(_bottomOverlayItem, true);
        }

        /// <summary>
        /// The value is ignored; ReorderItems reads the scroll panel's position directly.
        /// </summary>
        public void OnScrollValueChanged(UnityEngine.Vector2 value)
        {
            ReorderItems();
        }

        public void OnScollBarValueChanged(float value)
        {
            ReorderItems();
        }
    }
}
