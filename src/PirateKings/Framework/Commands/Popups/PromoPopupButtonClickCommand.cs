/*
 * Handles a click on a promotional popup's button by reading the injected click data and running
 * the action for its popup type. Those actions open stores, menus or scenes, start purchases,
 * dispatch signals, or open external pages. Execute retains the command, so it can outlive the
 * click; ClosePopup's Release ends it. The store and purchase paths subscribe to top bar, event
 * bus and GUI manager events, and the handlers remove their own subscriptions before moving to the
 * next step or triggering the promo popup queue again. Some branches also clear the queued-news
 * flag or show the GUI manager's queued popups after their action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Web_Service.ServerObjects;
using JellyTools;
using JellyTools.Facebook.DataTypes.SdkCallResults;
using PirateKings;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Framework.Signals.FriendsConnect;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Gifting;
using PirateKings.Framework.DataTypes.Promo_Popup;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.Framework.Events;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.Billing;
using PirateKings.Framework.SignalsAndCommands;
using PirateKings.Framework.Signals.BI;
using PirateKings.Framework.Signals.Challenges;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.Framework.Signals.IncentiveReward;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Signals.ShareGame;
using PirateKings.Framework.Signals.Tournaments;
using PirateKings.FX;
using PirateKings.Game.Events;
using PirateKings.Game.MyPirateAvatar.Controllers;
using PirateKings.Game.Piggyback;
using Assets.Scripts.Framework.ScriptableObjects;
using PirateKings.InAppPurchase;
using PirateKings.InAppPurchase.Promo;
using PirateKings.Managers.Analytics;
using Assets.Scripts.Framework.Services.AppProcess;
using strange.extensions.command.impl;
using UnityEngine;

namespace PirateKings.Framework.Commands.Popups
{
	public class PromoPopupButtonClickCommand : Command
	{
		[Inject]
		public ITopWoodBar TopWoodBar { get; set; }

		[Inject]
		public IMiniGameManager MiniGameManager { get; set; }

		[Inject]
		public IPromoService PromoService { get; set; }

		[Inject]
		public IMyPirateAvatarController PirateAvatarController { get; set; }

		[Inject]
		public ICoroutineService CoroutineService { get; set; }
		
		/// <summary>
		/// Data about the clicked popup: its type, promotion id, item ids, restriction strings, the
		/// time it was shown and extra data. The switch and many of the actions read it.
		/// </summary>
		[Inject]
		public PromoPopupClickData ClickData { get; set; }

		[Inject]
		public ShareGameSignal ShareGameSignal { get; set; }

		[Inject]
		public IPopupManager PopupManager { get; set; }

		[Inject]
		public IPirateKingsShop PirateKingsShop { get; set; }

		[Inject]
		public OpenGiftingViewSignal OpenGiftingViewSignal { get; set; }

		[Inject]
		public PurchasePromoPopupBundleSignal PurchasePopupBundleSignal { get; set; }

		[Inject]
		public OpenFriendsConnectSignal OpenFriendsConnectSignal { get; set; }

		[Inject]
		public PlayIncentiveVideoSignal PlayVideoSignal { get; set; }
		
		public override void Execute()
		{
			// Keeps the command alive after Execute returns, because several actions finish later
			// in callbacks or coroutines.
			Retain();
			ProcceedPromoClick(ClickData);
		}

		private void ProcceedPromoClick(PromoPopupClickData data)
		{
			// Cases that call MarkNewsWerentRead clear LoginResponseContainer.AreNewsQueued after
			// their action, and cases that call ClosePopup release the retained command. Redirect
			// and ClosePopup ask the promo service to run its popup queue directly.
			switch (data.PopupType)
			{
				case PromotionalPopupType.SpinStore:
					OpenSpinStore();
					break;

				case PromotionalPopupType.CashStore:
					OpenCashStore();
					break;

				case PromotionalPopupType.Invite:
					OpenInvite();
					break;

				case PromotionalPopupType.Daily:
					OpenDaily();
					ShowQueuedPopups();
					break;

				case PromotionalPopupType.Island:
					OpenIsland();
					ShowQueuedPopups();
					break;

				case PromotionalPopupType.IslandShop:
					OpenIslandShop();
					break;

				case PromotionalPopupType.Profile:
				// Profile and OpenMyPirates share one action: both open the edit-profile page
				// after the menu's slide delay.
				case PromotionalPopupType.OpenMyPirates:
					OpenMyPiratesOrProfile();
					MarkNewsWerentRead();
					break;

				case PromotionalPopupType.Settings:
					OpenSettings();
					MarkNewsWerentRead();
					break;

				case PromotionalPopupType.AppStore:
					OpenAppStore();
					break;

				case PromotionalPopupType.Redirect:
					OpenRedirect();
					TriggerPromoPopupsQueue();
					break;

				case PromotionalPopupType.InAppPurchase:
					OpenInAppPurchase();
					break;

				case PromotionalPopupType.Like:
					OpenLike();
					break;

				case PromotionalPopupType.FacebookConnect:
					OpenFacebookConnect();
					MarkNewsWerentRead();
					break;

				case PromotionalPopupType.ClosePopup:
					// The promo queue is triggered before Release ends this command.
					TriggerPromoPopupsQueue();
					ClosePopup();
					break;

				case PromotionalPopupType.OpenMap:
					OpenMap();
					MarkNewsWerentRead();
					break;

				case PromotionalPopupType.FacebookFriendsPermission:
					AskForFriendsPermission();
					break;
				
				case PromotionalPopupType.Share:
					ShareGame();
					ClosePopup();
					break;

				case PromotionalPopupType.RewardedVideo:
					PlayRewardedVideo();
					ClosePopup();
					break;

				case PromotionalPopupType.Powerups:
					OpenPowerupStore();
					ClosePopup();
					break;
				case PromotionalPopupType.Gifts:
					OpenGifts();
					ClosePopup();
					break;
				case PromotionalPopupType.MyMaties:
					OpenMyMaties();
					ClosePopup();
					break;
				case PromotionalPopupType.InviteMaties:
					OpenInviteMaties();
					ClosePopup();
					break;
				case PromotionalPopupType.RebuildIsland:
					RebuildIsland();
					ClosePopup();
					break;
				case PromotionalPopupType.SpecialBundleSale:
					// Copies the bundle details from the click data onto the purchase signal.
					// PurchasePromoPopupBundleCommand reads these same three fields from its
					// injected signal.
					PurchaseSpecialOffer(data.PremiumItemId, data.BundleItems, data.IsOneTimeOffer);
					ClosePopup();
					break;
				case PromotionalPopupType.Offerwall:
					JellyServiceLocator.IncentiveManager.ShowOfferWall("PromoPopup");
					ClosePopup();
					break;
				case PromotionalPopupType.Tournament:
					TryToOpenTournamentLeaderboard();
					ClosePopup();
					break;
				case PromotionalPopupType.Challenge:
					TryToOpenChallengePopup();
					ClosePopup();
					break;

				// Popup types without their own case only release the command and clear the
				// queued-news flag.
				default:
					ClosePopup();
					MarkNewsWerentRead();
					break;
			}
		}

		private void RebuildIsland()
		{
			// The rebuild is passed to the transition as its completion callback rather than being
			// called directly.
			JellyServiceLocator.CoroutineService.StartCoroutine(JellySingletonHolder<TransitionManager, TransitionManager>.Instance.TransitionTo(TransitionManager.TransitionState.MyIslandView, TransitionManager.TransitionTrigger.None, delegate
			{
				JellySingletonHolder<IslandManager, IslandManager>.Instance.PlayerIsland.Rebuild();
			}));
		}

		private void TryToOpenTournamentLeaderboard()
		{
			// Looks the signal up in the gameplay context at click time instead of injecting it. A
			// null result makes the click do nothing.
			OpenTournamentLeaderboardFromCrmPopupSignal openLeaderboardSignal = JellyServiceLocator.GameplayContext.GetInstance<OpenTournamentLeaderboardFromCrmPopupSignal>();
			if (openLeaderboardSignal == null)
			{
				return;
			}

			openLeaderboardSignal.Dispatch();
		}

		private void TryToOpenChallengePopup()
		{
			ShowChallengePopupSignal showChallengePopupSignal = JellyServiceLocator.GameplayContext.GetInstance<ShowChallengePopupSignal>();
			if (showChallengePopupSignal == null)
			{
				return;
			}

			showChallengePopupSignal.Dispatch(PopupTrigger.PromoPopup);
		}

		private void PurchaseSpecialOffer(string packageId, List<BundleItem> bundleItems, bool isOneTimeOffer)
		{
			PurchasePopupBundleSignal.PremiumPackageId = packageId;
			PurchasePopupBundleSignal.BundleItems = bundleItems;
			PurchasePopupBundleSignal.IsOneTimeOffer = isOneTimeOffer;
			PurchasePopupBundleSignal.Dispatch();
		}

		private void AskForFriendsPermission()
		{
			// Only a granted permission leads to any action: it logs the popup close with the time
			// spent, marks the player as connected and loads scene index 1. On failure nothing
			// happens and the fail reason is ignored.
			JellyServiceLocator.PirateKingsFacebook.AskForFriendsPermission(delegate(bool success, FacebookSdkCallFailReason callResult)
			{
				if (success)
				{
					string promoPopupId = ClickData.PromotionId;
					// Seconds the popup was on screen. For example, shown at 12.5 and accepted at
					// 20 gives 7.5.
					float timeInPopup = Time.time - ClickData.ShownAtTime;

					AnalyticsManager.LogPromoPopupClosed(promoPopupId, PromotionalPopupType.FacebookFriendsPermission, PromoPopupTriggerType.Intro, PromoPopupActionTakenType.FriendPermissionsGranted, timeInPopup, ClickData.ExtraData, ClickData.PopupGroupType);
					SaveManager.IsConnectedToFacebook = true;
					Application.LoadLevel(1);
				}
			});
		}

		private void MarkNewsWerentRead()
		{
			LoginResponseContainer.AreNewsQueued = false;
		}

		private void ShowQueuedPopups()
		{
			JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowQueuedPopups();
		}

		private void OpenSpinStore()
		{
			// Removing before adding keeps a single subscription if this runs again while an
			// earlier one is still attached. Either the top bar closing or a completed purchase
			// moves this flow on.
			TopWoodBar.ViewStateChanged -= OnToopWoodBarStateChanged;
			TopWoodBar.ViewStateChanged += OnToopWoodBarStateChanged;

			JellyServiceLocator.GameplayEventBus.InAppPurchaseComplete -= OnInAppPurchaseCompleteInTopBar;
			JellyServiceLocator.GameplayEventBus.InAppPurchaseComplete += OnInAppPurchaseCompleteInTopBar;

			// Opens the store in a coroutine on the coroutine service, tagging the open with the
			// promo popup as its button and with the promotion id for analytics.
			CoroutineService.StartCoroutine(JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowPremiumStore(InAppType.Spins, AnalyticsManager.ExtraData.GUI, PremiumStoreAnalytics.OpenStoreButton.PromoPopup.ToString(), ClickData.PromotionId));
		}

		private void OpenCashStore()
		{
			TopWoodBar.ViewStateChanged -= OnToopWoodBarStateChanged;
			TopWoodBar.ViewStateChanged += OnToopWoodBarStateChanged;

			JellyServiceLocator.GameplayEventBus.InAppPurchaseComplete -= OnInAppPurchaseCompleteInTopBar;
			JellyServiceLocator.GameplayEventBus.InAppPurchaseComplete += OnInAppPurchaseCompleteInTopBar;

			CoroutineService.StartCoroutine(JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowPremiumStore(InAppType.Cash, AnalyticsManager.ExtraData.GUI, PremiumStoreAnalytics.OpenStoreButton.PromoPopup.ToString(), ClickData.PromotionId));
		}

		/// <summary>
		/// Once a purchase completes, closing the top bar no longer triggers the queue. Instead the
		/// command waits for the GUI manager to report that the purchase was fully handled.
		/// </summary>
		private void OnInAppPurchaseCompleteInTopBar(bool success)
		{
			TopWoodBar.ViewStateChanged -= OnToopWoodBarStateChanged;
			JellyServiceLocator.GameplayEventBus.InAppPurchaseComplete -= OnInAppPurchaseCompleteInTopBar;

			JellySingletonHolder<GUIManager, GUIManager>.Instance.PurchaseCompletelyHandled -= OnPurchaseCompletelyHandled;
			JellySingletonHolder<GUIManager, GUIManager>.Instance.PurchaseCompletelyHandled += OnPurchaseCompletelyHandled;
		}

		private void OnToopWoodBarStateChanged(TopWoodBarViewState state)
		{
			// Only the Closed state matters. Reaching it means no purchase completed since this
			// handler was attached, because a completed purchase removes it. Both store listeners
			// are dropped and the promo queue runs again.
			if (state == TopWoodBarViewState.Closed)
			{
				JellyServiceLocator.GameplayEventBus.InAppPurchaseComplete -= OnInAppPurchaseCompleteInTopBar;
				TopWoodBar.ViewStateChanged -= OnToopWoodBarStateChanged;
				PromoService.TriggerPopupsQueue();
			}
		}

		private void OpenInvite()
		{
			CoroutineService.StartCoroutine(JellySingletonHolder<InvitePopup, InvitePopup>.Instance.Show(AnalyticsManager.ExtraData.PromotionalPopup, true, PopupTrigger.PromoPopup));
		}

		private void OpenDaily()
		{
			CoroutineService.StartCoroutine(JellySingletonHolder<TransitionManager, TransitionManager>.Instance.TransitionTo(TransitionManager.TransitionState.SlotMachine, TransitionManager.TransitionTrigger.None));
		}

		private void OpenIsland()
		{
			CoroutineService.StartCoroutine(JellySingletonHolder<TransitionManager, TransitionManager>.Instance.TransitionTo(TransitionManager.TransitionState.MyIslandView, TransitionManager.TransitionTrigger.None));
		}

		private void OpenIslandShop()
		{
			// If the last island is finished, the shop is not slid open. Otherwise SlideOpen is
			// passed as the transition's completion callback.
			if (JellySingletonHolder<IslandManager, IslandManager>.Instance.DidFinishMaxIsland)
			{
				CoroutineService.StartCoroutine(JellySingletonHolder<TransitionManager, TransitionManager>.Instance.TransitionTo(TransitionManager.TransitionState.MyIslandView, TransitionManager.TransitionTrigger.None));
			}
			else
			{
				CoroutineService.StartCoroutine(JellySingletonHolder<TransitionManager, TransitionManager>.Instance.TransitionTo(TransitionManager.TransitionState.MyIslandView, TransitionManager.TransitionTrigger.None, JellyServiceLocator.IslandShop.SlideOpen));
			}
		}

		private void OpenMyPiratesOrProfile()
		{
			CoroutineService.StartCoroutine(OpenEditProfileMenuPage());
		}

		private IEnumerator OpenEditProfileMenuPage()
		{
			// Waits the main menu's drag slide time before switching pages; the settings page uses
			// the same delay below.
			yield return new WaitForSeconds(JellyServiceLocator.MainMenuInterface.DragSlideTime);
			JellyServiceLocator.MainMenuInterface.SwitchToEditProfile();
		}

		private void OpenSettings()
		{
			CoroutineService.StartCoroutine(OpenSettingsMenuPate());
		}

		private IEnumerator OpenSettingsMenuPate()
		{
			yield return new WaitForSeconds(JellyServiceLocator.MainMenuInterface.DragSlideTime);
			JellyServiceLocator.MainMenuInterface.SwitchToSettings();
		}

		private void OpenAppStore()
		{
			ExternalLinkManager.OpenAppInStore();
		}

		private void OpenRedirect()
		{
			// The click's ExtraData is used as the page to open.
			ExternalLinkManager.OpenPage(ClickData.ExtraData);
		}

		private void OpenInAppPurchase()
		{
			string productId = ClickData.PremiumItemId;
			// The shop tracks each item by an internal id and a store-side external id. The
			// request carries both, plus the promo trigger type and the promotion id.
			string externalId = PirateKingsShop.GetExternalIdByInternalId(ClickData.PremiumItemId);

			BuyProductRequest request = new BuyProductRequest(externalId, productId, global::PirateKings.InAppPurchase.PurchaseTriggerType.PromoPopup, ClickData.PromotionId);

			// When the shop's promise resolves, the result goes to InAppPurchaseCallback together
			// with the clicked item's internal id.
			PirateKingsShop.BuyProduct(request).Then(resultType =>
			{
				InAppPurchaseCallback(ClickData.PremiumItemId, resultType);
			});
		}

		private void OpenLike()
		{
			ExternalLinkManager.OpenFanPage();
		}

		private void OpenFacebookConnect()
		{
			JellySingletonHolder<GUIManager, GUIManager>.Instance.ConnectToFacebook(false, AnalyticsManager.ExtraData.PopupClosed);
		}

		private void TriggerPromoPopupsQueue()
		{
			PromoService.TriggerPopupsQueue();
		}

		private void ClosePopup()
		{
			Release();
		}

		private void OpenMap()
		{
			CoroutineService.StartCoroutine(JellySingletonHolder<GUIManager, GUIManager>.Instance.IslandMapPopup.Show(false));
		}

		private void InAppPurchaseCallback(string internalId, BuyProductResultType result)
		{
			PremiumItem item = PirateKingsShop.GetPremiumItemByInternalId(internalId);

			// Successful slot-spin purchases show their response on the slot machine screen. Any
			// other item type, any unsuccessful result, or an unknown id (a null item) shows the
			// response in place and then waits for full handling before triggering the promo
			// queue.
			if (item != null && item.Type == InAppType.SlotSpins && result == BuyProductResultType.Success)
			{
				NavigateToDailyBonusAndOpenPurchaseResponse(internalId, result);

				// A popup counts as limited when either platform's IAP item restriction string is
				// non-empty. After such a purchase the promotional icon is hidden.
				bool isPopupWasLimited = !string.IsNullOrEmpty(ClickData.AppleIapItemIdsRestriction) || !string.IsNullOrEmpty(ClickData.GoogleIapItemIdsRestriction);
				if (isPopupWasLimited)
				{
					JellySingletonHolder<GUIManager, GUIManager>.Instance.HidePromotionalIcon();
				}
			}
			else
			{
				// Removing before adding keeps one OnPurchaseCompletelyHandled subscription, even
				// if the store path has already attached it.
				JellySingletonHolder<GUIManager, GUIManager>.Instance.PurchaseCompletelyHandled -= OnPurchaseCompletelyHandled;
				JellySingletonHolder<GUIManager, GUIManager>.Instance.PurchaseCompletelyHandled += OnPurchaseCompletelyHandled;

				JellySingletonHolder<GUIManager, GUIManager>.Instance.OnPurchaseResponse(item, result);
			}
		}

		private void OnPurchaseCompletelyHandled(bool success)
		{
			// One-shot handler: it unsubscribes first. It then leaves the promo queue alone while
			// a mini game is running, so popups are not triggered on top of it.
			JellySingletonHolder<GUIManager, GUIManager>.Instance.PurchaseCompletelyHandled -= OnPurchaseCompletelyHandled;

			bool isMiniGameInProgress = MiniGameManager.IsMiniGameInProgress;
			if (isMiniGameInProgress)
			{
				return;
			}

			TriggerPromoPopupsQueue();
		}

		private void NavigateToDailyBonusAndOpenPurchaseResponse(string internalId, BuyProductResultType result)
		{
			// Runs the transition on the game manager's coroutine helper. The completion callback
			// looks the item up again by internal id and shows the purchase response.
			JellySingletonHolder<GameManager, GameManager>.Instance.StartCoroutineHelper(JellySingletonHolder<TransitionManager, TransitionManager>.Instance.TransitionTo(TransitionManager.TransitionState.SlotMachine, TransitionManager.TransitionTrigger.None, () =>
			{
				PremiumItem item = PirateKingsShop.GetPremiumItemByInternalId(internalId);
				JellySingletonHolder<GUIManager, GUIManager>.Instance.OnPurchaseResponse(item, result);
			}));
		}



        private void ShareGame()
        {
            // The event is set on the shared signal before Dispatch, so listeners receive the
            // promo click as the source.
            ShareGameSignal.ShareGameEvent = ShareGameEvent.PromoPopupClick;
            ShareGameSignal.Dispatch();
        }

		private void PlayRewardedVideo()
		{
			// Trigger and placement are set as signal fields before Dispatch, which sends no
			// arguments.
			PlayVideoSignal.Trigger = IncentiveTrigger.PromoPopup;
			PlayVideoSignal.Placement = RewardedVideoPlacementType.MainscreenRV;
			PlayVideoSignal.Dispatch();
		}

		private void OpenPowerupStore()
		{
			// Shows the powerups store through the popup manager and logs the opening with the
			// promo popup as its trigger.
			PopupManager.ShowPopup(PopupNamesType.PowerupsStore);
			AnalyticsManager.LogPowerUpStoreOpen(PowerUpStoreOpenTrigger.PromoPopup);
		}

		private void OpenGifts()
		{
			OpenGiftingViewSignal.Dispatch("PromoPopup");
		}

		private void OpenMyMaties()
		{
			OpenFriendsConnectSignal.Dispatch("PromoPopup");
		}

		private void OpenInviteMaties()
		{
			PopupManager.ShowPopup(PopupNamesType.InviteMaties);
			AnalyticsManager.LogMatiesInviteScreenOpen(InviteMatiesSource.PromoPopup);
		}
	}
}
