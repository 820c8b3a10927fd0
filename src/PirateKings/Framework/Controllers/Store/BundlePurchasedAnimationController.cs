/*
 * Plays the store's bundle-purchase animation on the attached Animator, along with its sound
 * effects. PlayPurchasedAnimation picks a layout and an items trigger by the number of bundle
 * items (one to four), configures the layout, fires the chest trigger and raises AnimationStart.
 * ShowPurchasedItems later fires the stored items trigger and raises ChestOpen. End is raised when
 * the SpecialOfferBundlePurchaseAnimationEnd state behaviour on the Animator reports that the
 * animation has finished. The show and hide methods depend on state set by PlayPurchasedAnimation,
 * so it must run first.
 */
using System;
using System.Collections.Generic;
using JellyTools;
using PirateKings.Framework.Behaviours;
using PirateKings.Framework.DataTypes.Store;
using UnityEngine;
using UnityEngine.UI;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Store;

namespace PirateKings.Framework.Controllers.Store
{
	/// <summary>
	/// Awake fetches the Animator with no null check, so the attribute makes Unity add an Animator
	/// whenever this component is added.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class BundlePurchasedAnimationController : MonoBehaviour
	{
		private const string PLAY_ONE_ITEM_TRIGGER_NAME = "play_one_item_purchased";
		private const string PLAY_TWO_ITEMS_TRIGGER_NAME = "play_two_item_purchased";
		private const string PLAY_THREE_ITEMS_TRIGGER_NAME = "play_three_item_purchased";
		private const string PLAY_FOUR_ITEMS_TRIGGER_NAME = "play_four_item_purchased";
		private const string PLAY_CHEST_ANIMATION_TRIGGER_NAME = "play_chest_animation";


		[SerializeField]
		private StoreBundleItemsLayout _oneItemLayout;
	
		[SerializeField]
		private StoreBundleItemsLayout _twoItemsLayout;
	
		[SerializeField]
		private StoreBundleItemsLayout _threeItemsLayout;
	
		[SerializeField]
		private StoreBundleItemsLayout _fourItemsLayout;

		[SerializeField]
		private AudioManager.SoundFXType _chestAppearanceSound;

		[SerializeField]
		private AudioManager.SoundFXType _itemsCommingSound;

		[SerializeField]
		private AudioManager.SoundFXType _itemsDisappearPoofSound;

		[SerializeField]
		private AudioManager.SoundFXType _chestDisappearsWoopSound;

		public event Action AnimationStart;
		public event Action ChestOpen;
		public event Action End;
		
		private Animator _animator;
		private string _playItemsAnimationTrigger;

		/// <summary>
		/// Both maps are keyed by item count minus one, so key 0 gives the one-item layout and
		/// trigger.
		/// </summary>
		private IDictionary<int,StoreBundleItemsLayout> _itemsCountToLayout;
		private IDictionary<int,string> _itemsCountToTrigger;

		private StoreBundleItemsLayout _currentLayout;

		private void Awake ()
		{
			_animator = GetComponent<Animator>();
		
		
			// GetBehaviour returns a StateMachineBehaviour placed in the Animator controller; if
			// there is none, End is never raised.
			SpecialOfferBundlePurchaseAnimationEnd specialOfferBundlePurchaseAnimationEnd = _animator.GetBehaviour<SpecialOfferBundlePurchaseAnimationEnd>();
			if ( specialOfferBundlePurchaseAnimationEnd != null ) {
				// Removing the handler before adding it keeps it attached at most once.
				specialOfferBundlePurchaseAnimationEnd.End -= OnPurchaseSpecialOfferAnimationEnd;
				specialOfferBundlePurchaseAnimationEnd.End += OnPurchaseSpecialOfferAnimationEnd;
			}

			_itemsCountToLayout = new Dictionary<int, StoreBundleItemsLayout>
			{
				{0,_oneItemLayout},
				{1,_twoItemsLayout},
				{2,_threeItemsLayout},
				{3,_fourItemsLayout},
			};

			_itemsCountToTrigger = new Dictionary<int, string>
			{
				{0,PLAY_ONE_ITEM_TRIGGER_NAME},
				{1,PLAY_TWO_ITEMS_TRIGGER_NAME},
				{2,PLAY_THREE_ITEMS_TRIGGER_NAME},
				{3,PLAY_FOUR_ITEMS_TRIGGER_NAME},
			};
		}
	
		private void OnDestroy ()
		{
			// Detaches the handler that Awake added, using the same lookup.
			SpecialOfferBundlePurchaseAnimationEnd specialOfferBundlePurchaseAnimationEnd = _animator.GetBehaviour<SpecialOfferBundlePurchaseAnimationEnd>();
			if ( specialOfferBundlePurchaseAnimationEnd != null ) {
				specialOfferBundlePurchaseAnimationEnd.End -= OnPurchaseSpecialOfferAnimationEnd;
			}
		}

		private void OnPurchaseSpecialOfferAnimationEnd() {
			End.SafeInvoke ();
		}

		public void PlayPurchasedAnimation (IList<BundleItem> parameters)

		{
			// Accepts 1 to 4 items; anything else, including null or an empty list, is logged and
			// ignored, and no event is raised.
			if (parameters == null || parameters.Count < 1 || parameters.Count > 4) {
				Debugger.Log ("Bundle purchase animation invalid parameters count");
				return;
			}

			// For three items the key is 2, which gives _threeItemsLayout and the
			// play_three_item_purchased trigger.
			_currentLayout = _itemsCountToLayout[parameters.Count-1];
			_currentLayout.ConfigureLayout (parameters);
			// The items trigger is only stored here; ShowPurchasedItems fires it later, after the
			// chest animation has been started.
			_playItemsAnimationTrigger = _itemsCountToTrigger[parameters.Count-1];

			PlayChestAnimation ();


			AnimationStart.SafeInvoke ();
		}

		/// <summary>
		/// Relies on PlayPurchasedAnimation having stored a trigger; ChestOpen is raised after the
		/// items trigger is set.
		/// </summary>
		public void ShowPurchasedItems ()
		{
			PlayItemsAnimation ();
			ChestOpen.SafeInvoke ();
		}

		/// <summary>
		/// _currentLayout is set only by a successful PlayPurchasedAnimation and is null before
		/// that.
		/// </summary>
		public void HidePurchasedItems ()
		{
			_currentLayout.HideAllItems ();
		}

		private void PlayChestAnimation ()
		{
			_animator.SetTrigger (PLAY_CHEST_ANIMATION_TRIGGER_NAME);
		}

		private void PlayItemsAnimation ()
		{
			_animator.SetTrigger (_playItemsAnimationTrigger);
		}

		public void PlayChestAppearsSound ()
		{
			JellyServiceLocator.AudioManager.PlayFX (_chestAppearanceSound);
		}

		public void PlayItemsCommingFromChestSound ()
		{
			JellyServiceLocator.AudioManager.PlayFX (_itemsCommingSound);
		}

		public void PlayItemsDisappearSound ()
		{
			JellyServiceLocator.AudioManager.PlayFX (_itemsDisappearPoofSound);
		}

		public void PlayChestDisappearSound ()
		{
			JellyServiceLocator.AudioManager.PlayFX (_chestDisappearsWoopSound);
		}
	}
}
