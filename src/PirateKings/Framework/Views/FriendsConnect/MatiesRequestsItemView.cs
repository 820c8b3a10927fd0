/*
 * Defines the data and the list cell for incoming friend requests. MatiesRequestViewData wraps one
 * request with a mutable display state that starts as Enabled, plus a comparer that orders
 * requests newest first. Each cell's Refresh redraws from that data: it picks the normal or
 * disabled layout by state, fills the texts of both layouts, and loads a profile picture either
 * from the pirate avatar or asynchronously by Facebook id. The aye and nay buttons change the
 * state object, redraw the cell, and then report the data to the friends event bus.
 */
using System.Collections.Generic;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.GUI.VirtualItemList;
using PirateKings.Managers.Friends;
using PirateKings.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views.FriendsConnect
{
    public class MatiesRequestViewData
    {
        public enum State
        {
            Enabled,
            Confirmed,
            Declined
        }

        public class Comparer : Comparer<MatiesRequestViewData>
        {
            /// <summary>
            /// Nulls sort after every request. A request created later returns -1 and so sorts
            /// before an older one. Equal dates compare as 0, so their relative order is left to
            /// the sort that uses this comparer.
            /// </summary>
            public override int Compare(MatiesRequestViewData left, MatiesRequestViewData right)
            {
                if (left == null)
                {
                    return 1;
                }

                if (right == null)
                {
                    return -1;
                }

                if (left.FriendRequest.CreatedDate > right.FriendRequest.CreatedDate)
                {
                    return -1;
                }

                if (left.FriendRequest.CreatedDate < right.FriendRequest.CreatedDate)
                {
                    return 1;
                }

                return 0;
            }
        }

        public MatiesRequestViewData(FriendRequest friendRequest)
        {
            CurrentState = State.Enabled;
            FriendRequest = friendRequest;
        }

        /// <summary>
        /// Set by the aye and nay buttons of the cell. It lives on the data object rather than the
        /// view, so any Refresh with this data shows the choice again.
        /// </summary>
        public State CurrentState { get; set; }

        public FriendRequest FriendRequest { get; private set; }
    }

    public class MatiesRequestsItemView : VirtualListItemView<MatiesRequestViewData>
    {
        [SerializeField]
        private Image _profileImage;

        [SerializeField]
        private Image _disabledProfileImage;

        [SerializeField]
        private TMPro.TextMeshProUGUI _playerNameText;

        [SerializeField]
        private TMPro.TextMeshProUGUI _disabledPlayerNameText;

        [SerializeField]
        private TMPro.TextMeshProUGUI _starsAmoutText;

        [SerializeField]
        private TMPro.TextMeshProUGUI _disabledStarsAmoutText;

        [SerializeField]
        private TMPro.TextMeshProUGUI _islandNameText;

        [SerializeField]
        private TMPro.TextMeshProUGUI _disabledIslandNameText;

        [SerializeField]
        private GameObject _newLabelObject;

        [SerializeField]
        private GameObject _normalState;

        [SerializeField]
        private GameObject _disabledState;

        [SerializeField]
        private GameObject _confirmedImage;

        [SerializeField]
        private GameObject _declinedImage;

        public override void Refresh(MatiesRequestViewData data)
        {
            base.Refresh(data);
            SetViewData();
        }

        private void SetViewData()
        {
            ActivateVisualObjectsByState();
            SetTexts();
            SetProfileImage(Data);
        }

        private void ActivateVisualObjectsByState()
        {
            // The Enabled case does not touch the confirmed and declined marks. The New label
            // shows only for Enabled requests that are flagged as new.
            switch (Data.CurrentState)
            {
                case MatiesRequestViewData.State.Enabled:
                    _newLabelObject.SetActive(Data.FriendRequest.IsNew);
                    _normalState.SetActive(true);
                    _disabledState.SetActive(false);
                    break;
                case MatiesRequestViewData.State.Confirmed:
                    _newLabelObject.SetActive(false);
                    _normalState.SetActive(false);
                    _disabledState.SetActive(true);
                    _confirmedImage.SetActive(true);
                    _declinedImage.SetActive(false);
                    break;
                case MatiesRequestViewData.State.Declined:
                    _newLabelObject.SetActive(false);
                    _normalState.SetActive(false);
                    _disabledState.SetActive(true);
                    _confirmedImage.SetActive(false);
                    _declinedImage.SetActive(true);
                    break;
            }
        }

        private void SetTexts()
        {
            // Both the normal and disabled layouts are filled every time, so switching state needs
            // no extra text update.
            _playerNameText.text = Data.FriendRequest.Friend.Name;
            _disabledPlayerNameText.text = Data.FriendRequest.Friend.Name;
            _starsAmoutText.text = Data.FriendRequest.Friend.RankPoints.ToString("N0");
            _disabledStarsAmoutText.text = Data.FriendRequest.Friend.RankPoints.ToString("N0");
            _islandNameText.text = JellyServiceLocator.ResourceManager.GetIslandName(Data.FriendRequest.Friend.IslandLevel);
            _disabledIslandNameText.text = JellyServiceLocator.ResourceManager.GetIslandName(Data.FriendRequest.Friend.IslandLevel);
        }

        private void SetProfileImage(MatiesRequestViewData data)
        {
            // Sprites are cleared first so that a cell redrawn for another request does not show
            // the previous picture while the new one loads.
            _profileImage.sprite = null;
            _disabledProfileImage.sprite = null;

            // An FBID of 0 means no Facebook picture is fetched, and the pirate avatar is used
            // instead.
            if (data.FriendRequest.Friend.FBID == 0)
            {
                SetPlayerAvatar(data.FriendRequest.Friend.PirateAvatar);
            }
            else
            {
                ProfileImageHelper.GetFacebookProfileImage(
                    data.FriendRequest.Friend.FBID.ToString(),
                    OnFacebookImageReceived);
            }
        }

        private void SetPlayerAvatar(string pirateAvatarId)
        {
            ProfileImageHelper.GetPlayerAvatar(pirateAvatarId, (sprite) =>
                {
                    _profileImage.sprite = sprite;
                    _disabledProfileImage.sprite = sprite;
                });
        }

        private void OnFacebookImageReceived(Sprite sprite, string scopeId)
        {
            // The scope id that comes with the sprite is compared with the current request's FBID.
            // A picture that arrives after the cell has been redrawn for another friend is
            // therefore dropped.
            if (scopeId == Data.FriendRequest.Friend.FBID.ToString())
            {
                _profileImage.sprite = sprite;
                _disabledProfileImage.sprite = sprite;
            }
        }

        public void OnNayButton()
        {
            // The state is changed and the cell redrawn before the event bus is told, so listeners
            // receive data that is already marked Declined.
            Data.CurrentState = MatiesRequestViewData.State.Declined;
            Refresh(Data);

            JellyServiceLocator.FriendsConnectorEventBus.ReportRequestNayButtonClicked(Data);
        }

        public void OnAyeButton()
        {
            // Same order as OnNayButton: the data reaches the event bus already marked Confirmed.
            Data.CurrentState = MatiesRequestViewData.State.Confirmed;
            Refresh(Data);

            JellyServiceLocator.FriendsConnectorEventBus.ReportRequestAyeButtonClicked(Data);
        }
    }
}
