/*
 * Runs the after-purchase three-chests mini-game screen. Awake wires up each chest's click and the
 * animations controller. The first single-touch chest click records the index, plays that chest's
 * selection animation and raises ChestSelected. RevealRewards then fills every chest with the won
 * and missed rewards, updates the claim screen and plays the reveal. The claim button plays the
 * claimed animation, and ConsumeRewardTriggered and OnFlowCompleted raise ConsumeTriggered and
 * FlowCompleted. RevealRewards needs a chest to be selected first.
 */
using System;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace PirateKings.Assets.Scripts.Framework.Views.Minigame.MGAP_3Chests
{
    public class MiniGameAfterPurchase3ChestsView : View
    {
        private const int INITIAL_SELECTED_CHEST_INDEX = -1;

        [SerializeField] private MGAPChestView[] _chests;
        [SerializeField] private MGAPChestContentsView _selectedChestContents;
        [SerializeField] private MGAPChestContentsView[] _chestsContents;
        [SerializeField] private MGAPChestClaimScreen _claimScreen;
        [SerializeField] private MGAPChestsAnimationsController _animationsController;
        [SerializeField] private Button _claimButton;
        /// <summary>
        /// -1 means no chest has been chosen yet; nothing in this class resets it once set, so
        /// later clicks are ignored.
        /// </summary>
        private int _selectedChestIndex = INITIAL_SELECTED_CHEST_INDEX;

        public event Action ChestSelected;
        public event Action ConsumeTriggered;
        public event Action FlowCompleted;

        protected override void Awake()
        {
            base.Awake();
            SubscribeToEvents();
        }

        protected override void OnDestroy()
        {
            UnsubscribeFromEvents();
            base.OnDestroy();
        }

        public void RevealRewards(MiniGameAfterPurchase3ChestsReward data)
        {
            var wonRewardType = data.RewardWon.GetRewardType();
            SetChestsContents(data); 
            _claimScreen.UpdateView(data.RewardWon);
            _animationsController.PlayRevealAnimation(wonRewardType);
        }

        public void OnClaimButtonClick()
        {
            // The button is disabled first so repeated clicks cannot fire the claim animation
            // again.
            _claimButton.interactable = false;
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.UIClick);
            _animationsController.PlayClaimedAnimation();
        }

        public void ConsumeRewardTriggered()
        {
            ConsumeTriggered.SafeInvoke();
        }

        public void OnFlowCompleted()
        {
            FlowCompleted.SafeInvoke();
        }

        private void SubscribeToEvents()
        {
            foreach (var chest in _chests)
            {
                chest.ChestClicked += OnChestClicked;
            }

            _animationsController.SubscribeToEvents();
            _animationsController.ConsumeRewardTriggered += this.ConsumeRewardTriggered;
            _animationsController.AnimationSequenceCompleted += this.FlowCompleted;
        }

        private void UnsubscribeFromEvents()
        {
            foreach (var chest in _chests)
            {
                chest.ChestClicked -= OnChestClicked;
            }

            _animationsController.UnsubscribeFromEvents();
            _animationsController.ConsumeRewardTriggered -= this.ConsumeRewardTriggered;
            _animationsController.AnimationSequenceCompleted -= this.FlowCompleted;
        }

        private void OnChestClicked(int chestIndex)
        {
            bool hasChosen = _selectedChestIndex != INITIAL_SELECTED_CHEST_INDEX;
            bool notSingleTouch = UnityEngine.Input.touchCount > 1;

            // Clicks made while two or more touches are down, or after a chest was already chosen,
            // are dropped.
            if (notSingleTouch || hasChosen)
            {
                return;
            }

            _selectedChestIndex = chestIndex;
            _animationsController.PlayChestSelectedAnimation(chestIndex);
            ChestSelected.SafeInvoke();
        }

        private void SetChestsContents(MiniGameAfterPurchase3ChestsReward data)
        {
            var rewardWon = data.RewardWon;
            // The missed rewards are copied into a queue so they can be handed out in order
            // without changing data.RewardsMissed.
            var rewardsMissed = new Queue<MiniGameAfterPurchaseChestReward>(data.RewardsMissed);

            _selectedChestContents.SetContents(rewardWon);
            // With no chest selected the index is -1 and this array access throws, so
            // RevealRewards must come after a selection.
            _chestsContents[_selectedChestIndex].SetContents(rewardWon);

            for (int i = 0; i < _chestsContents.Length; i++)
            {
                if (i == _selectedChestIndex) continue;

                // The other slots take missed rewards from left to right: with chest 1 selected
                // and missed rewards [A, B], slot 0 gets A and slot 2 gets B. Fewer than Length -
                // 1 missed rewards makes Dequeue throw InvalidOperationException.
                MiniGameAfterPurchaseChestReward rewardMissed = rewardsMissed.Dequeue();
                _chestsContents[i].SetContents(rewardMissed);
            }
        }
    }
}
