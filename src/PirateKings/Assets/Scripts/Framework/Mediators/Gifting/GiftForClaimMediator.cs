/*
 * Drives one gift row on the claim list: it fills the view from its GiftData on registration, lets
 * the player claim the gift, and moves the row between claim, waiting, claimed and expired states.
 * A claim click shows the waiting state and asks the gifting manager to claim by gift id. The
 * result comes back through the gifting event bus's GiftClaimed, which every row receives, so each
 * row filters by its own gift id. A shield gift is refused on the spot when the player already
 * holds three shields, and the refusal is reported on the event bus instead.
 */
using System;
using PirateKings.Assets.Scripts.Framework.Helpers;
using PirateKings.Framework.DataTypes.Store;
using UnityEngine;
using PirateKings.Utils;
using Web_Service.ServerObjects.DataObjects;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.Views.Gifting;
using PirateKings.Facebook;
using PirateKings.Game.Events;
using PirateKings.Managers.Gifting;
using PirateKings.Framework.Services;
using strange.extensions.mediation.impl;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Gifting
{
    public class GiftForClaimMediator : Mediator
    {		
		/// <summary>
		/// Compared with the player's current shield count; a shield claim is blocked only at
		/// exactly this count.
		/// </summary>
		private const int MAX_SHIELDS_COUNT = 3;

		[Inject]
		public AudioManager SoundManager { get; set; }

        /// <summary>
        /// Read from the client's latest player image on every access, not cached.
        /// </summary>
        private int CurrentShieldsCount
        {
            get { return CkmClient.LatestPlayerImage.Shields; }
        }

		[Inject]
		public IGiftingEventBus GiftingEvents { get; set; }

		[Inject]
		public CKMClient CkmClient { get; set; }

		[Inject] 
		public ICoroutineService CoroutineService { get; set; }

		[Inject]
		public IGiftingManager GiftingManager { get; set; }

		[Inject]
		public IPirateKingsFacebook FacebookManager { get; set; }

		[Inject]
		public GiftForClaimView View { get; set; }

        [Inject]
        public PirateKings.Managers.Friends.IFriendsManager FriendsManager { get; set; }

        private Vector2 _defaultPivot = new Vector2(0.5f, 0.5f);
		
		public override void OnRegister ()
		{
			base.OnRegister();

			SubscribeToGiftingEvents();
			SubscribeToViewEvents();
			// View.SourceGiftData must already be set when the mediator registers, because
			// InitializeView and the claim handlers all read it.
			InitializeView(View.SourceGiftData);
		}

		public override void OnRemove()
		{
			base.OnRemove();

			UnsubscribeFromGiftingEvents();
			UnsibscribeFromViewEvents();
		}
		
		private void SubscribeToGiftingEvents()
		{
			GiftingEvents.GiftClaimed -= OnGiftClaimed;
			GiftingEvents.GiftClaimed += OnGiftClaimed;
		}

		private void UnsubscribeFromGiftingEvents()
		{
			GiftingEvents.GiftClaimed -= OnGiftClaimed;
		}

		private void SubscribeToViewEvents()
		{
			View.ClaimClicked -= OnClaimClicked;
			View.ClaimClicked += OnClaimClicked;

			View.GiftExpired -= OnGiftExpired;
			View.GiftExpired += OnGiftExpired;
		}

		private void UnsibscribeFromViewEvents()
		{
			View.ClaimClicked -= OnClaimClicked;
			View.GiftExpired -= OnGiftExpired;
		}

		private void InitializeView(GiftData gift)
		{
			// Valuables must hold at least one entry; only the first one sets the colour, icon,
			// font and amount.
			var valuableAmount = gift.Valuables[0];
            SetSenderName(gift);
			View.SetStatus(gift.Status);
			View.SetBackgroundColor(valuableAmount.Valuable);
			View.SetValuableIcon(valuableAmount.Valuable);
			View.SetValuableFontAndMaterial(valuableAmount.Valuable);
			// Cash goes through CashAmountFormatHelper's KM formatting; every other valuable type
			// shows the raw integer.
			if (valuableAmount.Valuable == GiftValuableType.Cash)
			{
				View.SetAmount(CashAmountFormatHelper.GetStringForAmountKM(valuableAmount.Amount));
			}
			else
			{
				View.SetAmount(valuableAmount.Amount.ToString());
			}

			SetProfilePicture(gift);
	
			// The view's countdown starts from ExpiresInSecs; OnGiftExpired reacts to the view's
			// GiftExpired event.
			View.StartExpirationTimer(gift.ExpiresInSecs);
		}

		private void SetSenderName(GiftData gift)
		{
		    string senderName;
			// Player gifts show the friend's name, looked up by the sender id; any other source
			// shows the raw PlayerId string as the name.
			switch (gift.Source) 
			{
			    case GiftData.SourceType.Player:
                    var friend = FriendsManager.GetFriendBySecretKey(gift.From.PlayerId);
                    senderName = friend.Name;
                    break;
                default:
                    senderName = gift.From.PlayerId;
                    break;
            }
            
			View.SetSenderName(senderName);
        }

        private void SetProfilePicture(GiftData gift)
        {
            // Player gifts load a friend picture, tournament and challenge gifts use their own
            // system pictures, and all other sources fall back to the generic system picture.
            switch (gift.Source)
            {
                case GiftData.SourceType.Player:
                    SetFriendPicture(gift.From);
                    break;
                case GiftData.SourceType.Tournament:
                    View.SetSystemTournamentPicture();
                    break;
                case GiftData.SourceType.Challenge:
                    View.SetSystemChallengePicture();
                    break;
                default:
                    View.SetSystemProfilePicture();
                    break;
            }
        }

		private void SetFriendPicture(GiftPlayer friend)
		{
		    var friendData = FriendsManager.GetFriendBySecretKey(friend.PlayerId);
		    // An FBID of 0 selects the friend's in-game avatar instead of the Facebook profile
		    // image; both paths set the picture through a callback.
		    if (friendData.FBID != 0)
		    {
		        ProfileImageHelper.GetFacebookProfileImage(
		            friendData.FBID.ToString(),
		            (sprite, str) => View.SetProfilePicture(sprite));
		    }
		    else
		    {
                ProfileImageHelper.GetPlayerAvatar(friendData.PirateAvatar, sprite => View.SetProfilePicture(sprite));
            }
		}

		private void OnClaimClicked()
		{
			var giftData = View.SourceGiftData;
			var firstOrDefault = giftData.Valuables[0];
			// Example: a shield gift with three shields held reports the attempt, which makes
			// ClaimGiftsMediator play its refusal animation, and leaves the row unchanged; with
			// two shields held the claim goes ahead.
			if (firstOrDefault.Valuable == GiftValuableType.Shield && CurrentShieldsCount == MAX_SHIELDS_COUNT)
			{
                GiftingEvents.ReportAttempToClaimForthShield();
                return;
			}

            SoundManager.PlayFX(AudioManager.SoundFXType.UIClick);

			// The waiting view is set before the request, and the row stays in it until
			// OnGiftClaimed switches it.
			View.SwitchToWaitingForClaimView();
			GiftingManager.ClaimGift(View.SourceGiftData.GiftId);

		}

		private void OnGiftClaimed(GiftData gift, bool success)
		{
		    if (gift == null)
		    {
		        return;
		    }
            
			// GiftClaimed fires for every gift, so each row ignores results whose id differs from
			// its own.
			if (!gift.GiftId.Equals(View.SourceGiftData.GiftId))
			{
				return;
			}

			if (success)
			{
				View.SwitchToClaimedView();
			}
			else
			{
				// A failed claim puts the row back in its claimable state so the player can try
				// again.
				View.SwitchToClaimView();
			}

		}

		private void OnGiftExpired()
		{
			View.SwitchToExpiredView();
		}
    }
}
