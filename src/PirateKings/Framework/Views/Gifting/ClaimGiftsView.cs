/*
 * Switches the collect tab between its loading, no-gifts and list states, and builds one
 * GiftForClaimView per gift from a prefab. It also exposes the resources bar for claim animations.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using Web_Service.ServerObjects.DataObjects;
using PirateKings.Assets.Scripts.Framework.Views.Gifting;

namespace PirateKings.Framework.Views.Gifting
{
    /// <summary>
    /// The gift screen's collect tab: the player's resources bar and the list of gifts to claim,
    /// with loading / no gifts / list states.
    /// </summary>
    public class ClaimGiftsView : View
    {
        [SerializeField] private PlayerStatusBar _playerStatusBar;
        [SerializeField] private GameObject _loadingGiftsState;
        [SerializeField] private GameObject _noGiftsState;
        [SerializeField] private GameObject _giftsListState;
        [SerializeField] private Transform _giftsListContainer;
        [SerializeField] private GiftForClaimView _giftItemPrefab;

        private readonly List<GiftForClaimView> _giftItems = new List<GiftForClaimView>();

        public PlayerStatusBar PlayerStatusStatusBar
        {
            get { return _playerStatusBar; }
        }

        public void SwitchToLoadingGiftsMode()
        {
            SetState(_loadingGiftsState);
        }

        public void SwitchToHasNoGiftsMode()
        {
            SetState(_noGiftsState);
        }

        public void SwitchToGiftsListMode()
        {
            SetState(_giftsListState);
        }

        // The gift item's mediator reads SourceGiftData when it registers
        public void AddGiftItem(GiftData gift)
        {
            // The prefab is made inactive so the clone is created inactive. SourceGiftData is then
            // set before the clone activates and its components start up. The prefab stays
            // inactive afterwards.
            _giftItemPrefab.gameObject.SetActive(false);
            var item = Instantiate(_giftItemPrefab, _giftsListContainer, false);
            item.SourceGiftData = gift;
            item.gameObject.SetActive(true);
            // Kept so that ClearGiftData can destroy exactly the rows added here.
            _giftItems.Add(item);
        }

        public void ClearGiftData()
        {
            foreach (var item in _giftItems)
            {
                Destroy(item.gameObject);
            }
            // After this the list is empty, though Unity removes the destroyed objects only at the
            // end of the frame.
            _giftItems.Clear();
        }

        public void Close()
        {
            // Closing throws away the rows, so reopening needs AddGiftItem calls again.
            ClearGiftData();
            gameObject.SetActive(false);
        }

        private void SetState(GameObject state)
        {
            // Exactly one state is active when one of the three fields is passed; any other object
            // turns all three off.
            _loadingGiftsState.SetActive(state == _loadingGiftsState);
            _noGiftsState.SetActive(state == _noGiftsState);
            _giftsListState.SetActive(state == _giftsListState);
        }
    }
}
