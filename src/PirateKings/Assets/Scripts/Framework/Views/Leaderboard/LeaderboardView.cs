/*
 * Wraps the leaderboard item list for the top wood bar. It offers a Global and a Friends button,
 * with Global pressed at start, and passes the list's refresh and click events on to its own
 * listeners. ShowList hands the row count and the player's row to the list. The subscriptions to
 * the list are made in Awake and removed in OnDestroy, so _itemList must be set in the prefab
 * before Awake runs.
 */
using System;
using System.Collections.Generic;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Assets.Scripts.GUI.TopWoodBar.Leaderboard;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Views.Leaderboard
{
    /// <summary>
    /// The leaderboard content of the top wood bar: the recycled list of players, with a Global and a Friends button.
    /// </summary>
    public class LeaderboardView : View, ITopWoodBarContent
    {
        [SerializeField]
        private LeaderboardItemList _itemList;

        [SerializeField]
        private Sprite _woodBarTopIcon;

        [SerializeField]
        private string _globalButtonText = "Global";

        [SerializeField]
        private string _friendsButtonText = "Friends";

        /// <summary>
        /// Raised when a row needs its data filled. The isOverlay flag is passed through from the
        /// list unchanged.
        /// </summary>
        public event Action<LeaderBoardItem, bool> ItemNeedRefresh;
        /// <summary>
        /// Carries the clicked player and the index of its row.
        /// </summary>
        public event Action<SimplePlayer, int> ItemClicked;

        public Sprite TopWoodBarIcon
        {
            get { return _woodBarTopIcon; }
        }

        public List<TopWoodBarButtonData> Buttons { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            // The list is built in Awake, once the serialized button texts are loaded. Buttons is
            // null until then.
            Buttons = new List<TopWoodBarButtonData>
            {
                new TopWoodBarButtonData { IsPressed = true, Text = _globalButtonText },
                new TopWoodBarButtonData { IsPressed = false, Text = _friendsButtonText }
            };

            _itemList.ItemNeedRefresh += OnItemNeedRefresh;
            _itemList.ItemClicked += OnItemClicked;
        }

        protected override void OnDestroy()
        {
            _itemList.ItemNeedRefresh -= OnItemNeedRefresh;
            _itemList.ItemClicked -= OnItemClicked;

            base.OnDestroy();
        }

        /// <summary>
        /// Shows a list of count players, the player's own row at selectedIndex (-1: not in the list).
        /// </summary>
        public void ShowList(int count, int selectedIndex)
        {
            _itemList.Init(count, selectedIndex);
        }

        /// <summary>
        /// With no listener the request is dropped, and the row is left unfilled.
        /// </summary>
        private void OnItemNeedRefresh(LeaderBoardItem item, bool isOverlay)
        {
            if (ItemNeedRefresh != null)
            {
                ItemNeedRefresh(item, isOverlay);
            }
        }

        private void OnItemClicked(SimplePlayer player, int index)
        {
            if (ItemClicked != null)
            {
                ItemClicked(player, index);
            }
        }
    }
}
