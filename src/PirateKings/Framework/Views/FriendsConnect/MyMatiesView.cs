/*
 * Toggles between the "no friends" and "with friends" states, rebuilds the friends list from a
 * prefab on each call, and raises an event for the add-new button. Which state is shown is up to
 * the caller, because InitializeFriendsList does not switch states itself.
 */
using System;
using System.Collections.Generic;
using JellyTools.Extensions;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace PirateKings.Framework.Views.FriendsConnect
{
    /// <summary>
    /// The MATEYS tab of the maties screen: the friends list with a search field, or a "no friends" state,
    /// and an "add new" button.
    /// </summary>
    public class MyMatiesView : View
    {
        [SerializeField] private GameObject _noFriendsState;
        [SerializeField] private GameObject _withFriendsState;
        [SerializeField] private Transform _friendsListContainer;
        [SerializeField] private GameObject _friendItemPrefab;
        [SerializeField] private InputField _searchInputField;

        /// <summary>
        /// Tracks the instantiated rows so that the next InitializeFriendsList can remove them.
        /// </summary>
        private readonly List<GameObject> _friendItems = new List<GameObject>();

        public event Action OnAddNewButton;

        public void SetNoFriendsState()
        {
            _noFriendsState.SetActive(true);
            _withFriendsState.SetActive(false);
        }

        public void SetWithFriendsView()
        {
            _noFriendsState.SetActive(false);
            _withFriendsState.SetActive(true);
        }

        /// <summary>
        /// An empty list only removes the old rows. It does not switch to the no-friends state.
        /// </summary>
        public void InitializeFriendsList(List<MyMatiesViewData> friends)
        {
            foreach (var item in _friendItems)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old rows are still
                // under the container while the new ones are added.
                Destroy(item);
            }
            _friendItems.Clear();

            foreach (var friend in friends)
            {
                var item = Instantiate(_friendItemPrefab, _friendsListContainer, false);
                item.name = friend.SimplePlayer.Name;
                // The prefab must carry a MyMatiesListItemView, otherwise GetComponent returns
                // null and this line throws. Each row keeps its data and reports its own delete
                // click.
                item.GetComponent<MyMatiesListItemView>().Init(friend);
                _friendItems.Add(item);
            }
        }

        public void ClearSearchInputField()
        {
            // Only empties the field; any filtering tied to it is not touched here.
            _searchInputField.text = string.Empty;
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        // Button click (UI event)
        public void OnAddNewButtonClicked()
        {
            OnAddNewButton.SafeInvoke();
        }
    }
}
