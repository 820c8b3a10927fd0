/*
 * Buys a promotional bundle described by the injected purchase signal and plays its reward
 * animation. Execute retains the command, locks input and starts the shop purchase, and the
 * promise's result chooses one of three exits. Success plays the special offer animation; when it
 * finishes, the game's resources are refreshed from the latest player image and the bundle
 * purchase is reported. Failure shows a message and reports a failed purchase, and other results
 * cancel. Each exit unlocks input, drops the animation listener and ends the command with Release,
 * or with Fail for errors.
 */
using JellyTools;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.Framework.Events;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.Billing;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Utils;
using PirateKings.FX;
using PirateKings.Game.Events;
using PirateKings.Input;
using Assets.Scripts.Framework.ScriptableObjects;
using System.Collections.Generic;
using strange.extensions.command.impl;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.InAppPurchase;

namespace PirateKings.Framework.Commands.Popups
{
	public class PurchasePromoPopupBundleCommand : Command
	{
		[Inject]
		public ILegacyInputManager InputManager { get; set; }

		[Inject]
		public IPopupManager PopupManager { get; set; }

		[Inject]
		public IPirateKingsGameplayEventBus GameplayEvents { get; set; }

		[Inject]
		public IPirateKingsAnimationsEventBus AnimationEvents { get; set; }

		[Inject]
		public IPremiumStoreFxManager StoreFxManager { get; set; }

		[Inject]
		public IPirateKingsShop PirateKingsShop { get; set; }

		[Inject]
		public CKMClient CkmClient { get; set; }

        [Inject]
        public PurchasePromoPopupBundleSignal SourceSignal { get; set; }

		/// <summary>
		/// Handle returned by LockInput, passed back to UnlockInput on each of the three exit
		/// paths.
		/// </summary>
		private InputLockObject _inputLock;
		/// <summary>
		/// Bundle contents cached from the signal in Execute and used for both the animation and
		/// the resource update.
		/// </summary>
		private List<BundleItem> _bundleItems;

		public override void Execute()
		{
			Retain();

			LockInput();

			_bundleItems = SourceSignal.BundleItems;

			string productId = SourceSignal.PremiumPackageId;
			string externalId = PirateKingsShop.GetExternalIdByInternalId(productId);

			// This request uses the Store trigger type and carries no promotion id.
			BuyProductRequest request = new BuyProductRequest(externalId, productId, global::PirateKings.InAppPurchase.PurchaseTriggerType.Store);

			PirateKingsShop.BuyProduct(request).Then(resultType =>
			{
				OnBundlePurchaseComplete(resultType);
			});
		}



        /// <summary>
        /// Error ends with Fail, while Canceled and Success end with Release. All three unlock
        /// input and unsubscribe first.
        /// </summary>
        private void Error()
		{
			UnlockInput();
			UnsubscribeFromEvents();
			Fail();
		}

        private void Canceled()
		{
			UnlockInput();
			UnsubscribeFromEvents();
			Release();
        }

        private void Success()
		{
			UnlockInput();
			UnsubscribeFromEvents();
			Release();
		}
        
		private void LockInput()
		{
			_inputLock = InputManager.LockInput(new InputLockRequest(InputMode.None, "Purchase Promo Bundle", "Play purchase animation", true));
		}

		private void UnlockInput()
		{
			InputManager.UnlockInput(_inputLock);
		}

		private void UnsubscribeFromEvents()
		{
			AnimationEvents.SpecialOfferAnimationSequenceEnd -= OnBundleAnimationFinished;
		}

		private void OnBundlePurchaseComplete(BuyProductResultType resultType)
		{
			// The loading icon is hidden for every result, before the branch.
			JellySingletonHolder<LoadingIcon, LoadingIcon>.Instance.Hide();

			if (resultType == BuyProductResultType.Success)
			{
				StoreFxManager.PlaySpecialOfferAnimation(_bundleItems, OnBundleAnimationFinished);
			}
			else if (resultType == BuyProductResultType.Failure)
			{
				PopupManager.ShowTextMessage(PirateKingStrings.SimpleTextPopup.PurchaseFailure, false, 2f);
				GameplayEvents.ReportInAppPurchaseComplete(false);
				Error();
			}
			else
			{
				Canceled();
			}
		}

		private void UpdateUserResourcesAmongTheGame()
		{
			// Only SlotMachineCoin items are added in this loop, with Amount cast to int. Spins,
			// cash and shields are instead set from CkmClient.LatestPlayerImage below.
			foreach (BundleItem bundleItem in _bundleItems)
			{
				switch (bundleItem.Valuable)
				{
					case PlayerResourceType.SlotMachineCoin:
						JellySingletonHolder<SlotMachine, SlotMachine>.Instance.AddCoins((int)bundleItem.Amount);
						break;
				}
			}

			JellySingletonHolder<SpinBar, SpinBar>.Instance.UpdateSpinsBarVisual(CkmClient.LatestPlayerImage.Spins, true);
			JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash, true, false);
			JellySingletonHolder<SlotMachine, SlotMachine>.Instance.ShowAndUpdateButton();

			JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateShields(CkmClient.LatestPlayerImage.Shields, false);
		}

		private void OnBundleAnimationFinished()
		{
			AnimationEvents.SpecialOfferAnimationSequenceEnd -= OnBundleAnimationFinished;

			UpdateUserResourcesAmongTheGame();
			// Reports the purchase, with the items and one-time flag read from the signal, after
			// the resources are updated.
			GameplayEvents.ReportPromoPopupBundlePurchased(SourceSignal.BundleItems, SourceSignal.IsOneTimeOffer);
			
			Success();
		}
	}
}
