/*
 * Runs the claim-gifts screen: it loads the player's gifts into a list, keeps a status bar of
 * cash, spins, slot coins and shields, and animates each successful claim on that bar. Claim
 * results arrive through the gifting event bus's GiftClaimed, and each valuable in a claimed gift
 * is routed by type. Cash, spins and daily coins are queued per type, so their bar animations play
 * one after another, chained by the bar's ClaimAnimationEnded event. Shields skip the queues and
 * are added to the game manager's count, capped at three, through the bar's shield callback.
 * Closing through the wood bar ribbon sets _isClosed and clears the queues; later claim results
 * and queued animations are then ignored until the screen is enabled again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using UnityEngine;
using PirateKings.Utils;
using Web_Service.ServerObjects;
using Web_Service.ServerObjects.DataObjects;
using JellyTools.Extensions;
using PirateKings.Managers;
using PirateKings.Managers.Gifting;
using PirateKings.Facebook;
using PirateKings.Framework.Views.Gifting;
using PirateKings.Input;
using PirateKings.Game.Events;
using PirateKings.GUI.Components;
using PirateKings.Managers.Analytics;
using PirateKings.Framework.DataTypes;
using PirateKings.Core;
using strange.extensions.mediation.impl;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.Framework.Services;

namespace PirateKings.Framework.Mediators.Gifting
{
    public class ClaimGiftsMediator : Mediator
    {		
		/// <summary>
		/// Upper bound applied to GameManager.Shields after a shield claim.
		/// </summary>
		private const int MAX_SHIELDS = 3;

		[Inject]
		public IPirateKingsFacebook FacebookManager { get; set; }

		[Inject]
		public IGiftingEventBus GiftingEvents { get; set; }

		[Inject]
		public ITopWoodBar TopWoodBar { get; set; }

		[Inject]
		public ClaimGiftsView View { get; set; }

		[Inject] 
		public IGiftingManager GiftingManager { get; set; }

		[Inject]
		public CKMClient CkmClient { get; set; }

		[Inject] 
		public SlotMachine SlotMachine { get; set; }

		[Inject]
		public ICoroutineService CoroutineService { get; set; }

        [Inject]
        public GameManager GameManager { get; set; }

		[Inject]
		public PirateKings.Managers.Friends.IFriendsManager FriendsManager { get; set; }

		/// <summary>
		/// Set when the ribbon closes the screen and reset on enable; while it is true, claim
		/// results and queued animations do nothing.
		/// </summary>
		private bool _isClosed;

		/// <summary>
		/// Each queue holds claimed amounts waiting for one resource's bar animation. The head is
		/// played when the bar is idle for that resource, or when it ends the previous animation.
		/// </summary>
		private Queue<int> _claimCashAnimationQueue = new Queue<int>();

		private Queue<int> _claimSpinsAnimationQueue = new Queue<int>();

		private Queue<int> _claimDailyCoinsQueue = new Queue<int>();

		public override void OnRegister ()
		{
			base.OnRegister();

			// Subscribing here and again in OnEnabled still leaves one handler of each kind,
			// because the subscribe method removes before adding.
			SubscribeToGiftingEvents();
		}

		public override void OnEnabled()
		{
			base.OnEnabled();
			_isClosed = false;

			SetInitialState();
			SubscribeTopBarToEvents();
			SubscribeToGiftingEvents();
			SubscribeToViewEvents();
		}

		public override void OnDisabled()
		{
			base.OnDisabled();

			// Pending animations and gift rows are discarded on disable, so the next enable
			// rebuilds the list from a fresh load in SetInitialState.
			ClearAnimationQueues();

			View.ClearGiftData();

			UnsubscribeFromGiftingEvents();
			UnsubscribeFromTopBarEvents();
			UnsubscribeFromViewEvents();
		}

		public override void OnRemove()
		{
			base.OnRemove();

			ClearAnimationQueues();

			UnsubscribeFromGiftingEvents();
		}

		private void SubscribeTopBarToEvents()
		{
			TopWoodBar.RibbonButtonClicked -= OnCloseClaimGiftsViewRequested;
			TopWoodBar.RibbonButtonClicked += OnCloseClaimGiftsViewRequested;
			TopWoodBar.WoodbarButtonClicked -= OnWoodbarButtonClicked;
			TopWoodBar.WoodbarButtonClicked += OnWoodbarButtonClicked;

		}

		private void OnWoodbarButtonClicked(int buttonIndex)
		{
			// Leaving the Collect tab stops the status bar's running animation at once; staying on
			// Collect leaves it playing.
			if (buttonIndex != (int)Assets.Scripts.GUI.TopWoodBar.Gifts.GiftsViewContentType.Collect)
			{
			    View.PlayerStatusStatusBar.ImmediateStop();
			}
		}

		private void UnsubscribeFromTopBarEvents()
		{
			TopWoodBar.RibbonButtonClicked -= OnCloseClaimGiftsViewRequested;
		}

		private void SubscribeToGiftingEvents()
		{
			GiftingEvents.GiftClaimed -= OnGiftClaimed;
			GiftingEvents.GiftClaimed += OnGiftClaimed;

            GiftingEvents.AttempToClaimForthShield -= OnAttemptToClaimForthShield;
            GiftingEvents.AttempToClaimForthShield += OnAttemptToClaimForthShield;
		}

		private void UnsubscribeFromGiftingEvents()
		{
			GiftingEvents.GiftClaimed -= OnGiftClaimed;
		}

		private void SubscribeToViewEvents()
		{
			View.PlayerStatusStatusBar.ClaimAnimationEnded -= OnClaimAnimationEnded;
			View.PlayerStatusStatusBar.ClaimAnimationEnded += OnClaimAnimationEnded;
		}

		private void UnsubscribeFromViewEvents()
		{
			View.PlayerStatusStatusBar.ClaimAnimationEnded -= OnClaimAnimationEnded;
		}

        private void OnCloseClaimGiftsViewRequested()
		{
			ClearAnimationQueues();
		    // With the queues cleared and the flag set, claim results that arrive after closing
		    // produce no animation.
		    _isClosed = true;
            View.Close();
			// Close returns an enumerator, which the coroutine service runs.
			CoroutineService.StartCoroutine(TopWoodBar.Close(string.Empty));

            AnalyticsManager.LogGiftScreenClose();
        }

		private void ClearAnimationQueues()
		{
			_claimCashAnimationQueue.Clear();
			_claimSpinsAnimationQueue.Clear();
			_claimDailyCoinsQueue.Clear();
		}

        private void OnAttemptToClaimForthShield()
        {
            View.PlayerStatusStatusBar.PlayImpossibleToClaimShieldAnimation();
        }

		private void OnGiftClaimed(GiftData claimedGift, bool success)
		{
            if (_isClosed)
            {
                return;
            }

            // A null gift or a failed claim leaves the bar unchanged; the gift row itself handles
            // the failure.
            if (claimedGift == null || !success)
            {
                return;
            }

			foreach (var valuableAmount in claimedGift.Valuables)
			{
				var amount = valuableAmount.Amount;

				// A gift with several valuables feeds several queues in one pass; valuable types
				// other than these four are ignored.
				switch (valuableAmount.Valuable)
				{
					case GiftValuableType.Cash:
						OnCashGiftClaimed(amount);
						break;
					case GiftValuableType.Spins:
						OnSpinsGiftCaimed(amount);
						break;
					case GiftValuableType.SlotCoin:
						OnDailyCoinClaimed(amount);
						break;
					case GiftValuableType.Shield:
						OnShieldClaimed(amount);
						break;
				}
			}
		}

		/// <summary>
		/// Called when the bar finishes one claim animation, and starts the next queued amount for
		/// the same resource. Shields have no case because they are never queued.
		/// </summary>
		private void OnClaimAnimationEnded(PlayerResourceType gift)
		{
			switch (gift)
			{
				case PlayerResourceType.Cash:
					PlayNextClaimCashAnimation();
					break;
				case PlayerResourceType.Spins:
					PlayNexClaimSpinsAnimation();
					break;
				case PlayerResourceType.SlotMachineCoin:
					PlayNextClaimDailyCoinAnimation();
					break;
			}
		}

        private void OnCashGiftClaimed(int claimedAmount)
		{
			_claimCashAnimationQueue.Enqueue(claimedAmount);
			// Example: cash gifts of 100 and then 250 claimed quickly. 100 is enqueued and played
			// at once, 250 waits in the queue and starts when ClaimAnimationEnded reports Cash.
			if (!View.PlayerStatusStatusBar.IsPlayingCashAnimation)
			{
                PlayNextClaimCashAnimation();
            }
		}

		private void PlayNextClaimCashAnimation()
		{
		    if (_isClosed)
		    {
		        return;
		    }
            // An empty queue ends the chain; the next claim starts it again through
            // OnCashGiftClaimed.
            if (_claimCashAnimationQueue.Count > 0)
            {
                int claimedAmount = _claimCashAnimationQueue.Dequeue();
				View.PlayerStatusStatusBar.PlayCashClaimed(claimedAmount);
            }
		}

        private void OnSpinsGiftCaimed(int claimedAmount)
		{
			_claimSpinsAnimationQueue.Enqueue(claimedAmount);
			if (!View.PlayerStatusStatusBar.IsPlayingSpinsAanimation)
			{
                PlayNexClaimSpinsAnimation();
            }
		}

		private void PlayNexClaimSpinsAnimation()
		{
		    if (_isClosed)
		    {
		        return;
		    }
            if (_claimSpinsAnimationQueue.Count > 0)
            {
                int amount = _claimSpinsAnimationQueue.Dequeue();
				View.PlayerStatusStatusBar.PlaySpinsClaimed(amount);
            }
		}

        private void OnDailyCoinClaimed(int claimedAmount)
		{
			_claimDailyCoinsQueue.Enqueue(claimedAmount);
			if (!View.PlayerStatusStatusBar.IsPlayingDailyCoinAnimation)
			{
                PlayNextClaimDailyCoinAnimation();
            }
		}

		private void PlayNextClaimDailyCoinAnimation()
		{
		    if (_isClosed)
		    {
		        return;
		    }

            if (_claimDailyCoinsQueue.Count > 0)
            {
                int amount = _claimDailyCoinsQueue.Dequeue();
				View.PlayerStatusStatusBar.PlayDailyCoinClaimed(amount);
            }
		}

        private void OnShieldClaimed(int claimedAmount)
        {
            // The shield count changes only inside the callback given to the bar, not when the
            // claim result arrives.
            View.PlayerStatusStatusBar.ShowShieldClaimed(claimedAmount, () =>
            {
                // Example: holding 2 shields and claiming 1 gives 3; holding 2 and claiming 2
                // would make 4, so the count is set to the cap of 3 instead.
                var shouldClaimShield = claimedAmount + GameManager.Shields <= MAX_SHIELDS;
                if (shouldClaimShield)
                {
                    GameManager.Shields += claimedAmount;
                }
                else
                {
                    GameManager.Shields = MAX_SHIELDS;
                }
            });
        }
        
		private void SetInitialState()
		{
			// The bar is filled from current values before loading and again after the gift list
			// arrives.
			UpdateStatusBarInfo();
			View.SwitchToLoadingGiftsMode();

			GiftingManager.GetUserGifts(gifts =>
			{
				// Shows the empty state when the list is null, empty or has only invalid gifts;
				// otherwise the list is sorted by GiftData's own ordering and the rows are built.
				if (gifts.IsNullOrEmpty() || gifts.TrueForAll(IsInvalidGift))
				{
					View.SwitchToHasNoGiftsMode();
				}
				else
				{
					gifts.Sort();
					CoroutineService.StartCoroutine(InstantiateGiftsItems(gifts, OnGiftsItemsCreated));
					AnalyticsManager.CountNumberOfNewGifts(gifts);
				}
				
				UpdateStatusBarInfo();
			});
		}

		private bool IsInvalidGift(GiftData gift)
		{
			// A gift is invalid when its own IsValid is false or, for player-sent gifts, when the
			// sender is not found by the friends manager; other sources only need IsValid.
			if (!gift.IsValid)
			{
				return true;
			}
			var isInvalidGift = false;
			switch (gift.Source)
			{
			    case GiftData.SourceType.Player:
					var player = FriendsManager.GetFriendBySecretKey(gift.From.PlayerId);
					if (player == null)
					{
					    isInvalidGift = true;
					}
				    break;
			}
			return isInvalidGift;
        }

		private List<GiftData> GetSortedNewFirst(List<GiftData> unsortedGifts)
		{
			var sortedGifts = new List<GiftData>();

			foreach (var pendingGift in unsortedGifts)
			{
				if (pendingGift.Status == GiftData.GiftStatusType.Pending)
				{
					sortedGifts.Add(pendingGift);
				}
			}

			foreach (var gift in unsortedGifts)
			{
				if (gift.Status != GiftData.GiftStatusType.Pending)
				{
					sortedGifts.Add(gift);
				}
			}

			return sortedGifts;
		}

		private void OnGiftsItemsCreated()
		{
			View.SwitchToGiftsListMode();
		}


		/// <summary>
		/// Adds one row per frame by yielding null after each, so a long list is spread over many
		/// frames. Invalid gifts are logged and skipped without a frame wait, and endCallback runs
		/// once after the last gift.
		/// </summary>
		private IEnumerator InstantiateGiftsItems(IList<GiftData> giftData, Action endCallback)
		{
			foreach (var gift in giftData)
			{
				if (IsInvalidGift(gift))
				{
					Debugger.Log("Can't display invalid gift for claim: " + gift, Debugger.LogLevelType.Error);
					continue;
				}
				
				View.AddGiftItem(gift);
				yield return null;
			}

			endCallback.SafeInvoke();
		}

		private void UpdateStatusBarInfo()
		{
			// Slot coins come from the slot machine; cash, spins and shields come from the
			// client's latest player image.
			var spinCoins = SlotMachine.CoinCount;
			var cash = CkmClient.LatestPlayerImage.Cash;
			var spins = CkmClient.LatestPlayerImage.Spins;
			var shields = CkmClient.LatestPlayerImage.Shields;
			
			View.PlayerStatusStatusBar.InitializeStatusBar(cash, spins, spinCoins, shields, -1);
		}
    }
}
