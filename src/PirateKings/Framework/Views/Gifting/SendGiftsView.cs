/*
 * Shows the send tab's three steps, picking a gift box, picking maties and the sent confirmation,
 * as mutually exclusive states. It fills the gift box title, image and friends list, and raises
 * events for the gift box and send buttons.
 */
using System;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts;
using PirateKings.Managers.Gifting;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views.Gifting
{
    /// <summary>
    /// The gift screen's send tab: the gift box to send, then the maties to send it to (those sent one today greyed out),
    /// then "sent".
    /// </summary>
    public class SendGiftsView : View
    {
        [SerializeField] private GameObject _giftSelectionState;
        [SerializeField] private GameObject _friendSelectionState;
        [SerializeField] private GameObject _giftSentState;
        [SerializeField] private Image _giftBoxImage;
        [SerializeField] private TextMeshProUGUI _giftBoxTitle;
        [SerializeField] private GiftFriendsList _friendsList;

        public event Action GiftBoxClicked;
        public event Action SendClicked;

        public void SetState(SendGiftsViewState state)
        {
            // Each panel is compared separately, so a value other than these three hides every
            // panel.
            _giftSelectionState.SetActive(state == SendGiftsViewState.GiftSelection);
            _friendSelectionState.SetActive(state == SendGiftsViewState.FriendSelection);
            _giftSentState.SetActive(state == SendGiftsViewState.GiftSent);
        }

        public void SetGiftBox(string title)
        {
            // Only the title is set here; the image comes through SetGiftBoxImage.
            _giftBoxTitle.text = title;
        }

        public void SetGiftBoxImage(Sprite sprite)
        {
            _giftBoxImage.sprite = sprite;
        }

        public void InitializeFriendsList(List<GiftFriend> friends)
        {
            // The friends list component builds its own rows from the list.
            _friendsList.Init(friends);
        }

        // Button click (UI event)
        public void OnGiftBoxClicked()
        {
            GiftBoxClicked.SafeInvoke();
        }

        // Button click (UI event)
        public void OnSendClicked()
        {
            SendClicked.SafeInvoke();
        }
    }
}
