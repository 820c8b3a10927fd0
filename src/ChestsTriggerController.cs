/*
 * Drives the incentive chest's Animator and sound effects from reward events. RewardRecivedHandler
 * turns a prize type into an item trigger plus a chest-open trigger, then fires the chest-appear
 * trigger in every case. The claim signal subscribed in Start fires a per-prize "claimed" trigger
 * looked up in _claimedTriggers; that listener is added in Start and removed in OnDestroy. The
 * remaining public methods each set or reset one trigger, dispatch the coins-hit-top-bar signal,
 * or play one sound through AudioManager.
 */
using System.Collections.Generic;
using JellyTools;
using PirateKings.Framework.Audio;
using PirateKings.Framework.Signals.IncentiveReward;
using UnityEngine;

public class ChestsTriggerController : MonoBehaviour 
{
	/// <summary>
	/// Each string is passed to Animator.SetTrigger by name, so it must match a trigger parameter
	/// in _chestAnimator's controller or the call sets nothing.
	/// </summary>
	private const string WOODEN_CHEST_OPEN_WITH_CASH_TRIGGER = "WoodenChestOpenWithCash";
	private const string WOODEN_CHEST_APPEAR_TRIGGER = "WoodenChestAppear";
	private const string WOODEN_CHEST_OPEN_TRIGGER = "WoodenChestOpen";

	private const string ITEM_EXIT_CHEST_TRIGGER = "ItemExitChest";

	private const string STAR_TRIGGER = "Star";
	private const string SHIELD_TRIGGER = "Shield";
	private const string DAILY_COIN_TRIGGER = "DailyCoin";
	private const string SPIN_BOTTLE_TRIGGER = "SpinBottle";
	private const string AVATAR_TRIGGER = "Avatar";
	private const string AVATAR_HIDE_FOR_DUPLICATE_TRIGGER = "AvatarHideForDuplicate";
	private const string AVATAR_HIDE_TRIGGER = "AvatarHide";

	private const string YOU_WON_TEXT = "ActivateYouWon";
	private const string OPEN_ON_CLICK = "OpenOnClick";

	/// <summary>
	/// Assigned in the inspector; every trigger method dereferences it without a null check.
	/// </summary>
	[SerializeField]
	private Animator _chestAnimator;

	private IncentiveClaimButtonClickedSignal _claimedButtonClicked;
	private RewardedCoinsHitTopBarSignal _rewardedCoinsHitTopBarSignal;

	/// <summary>
	/// Prize types with no entry here are ignored by OnShieldRewardClaimed.
	/// </summary>
	private readonly IDictionary<ChestPrizeType, string> _claimedTriggers = new Dictionary<ChestPrizeType, string>()
	{
		{ChestPrizeType.Shields, "ShieldClaimed"},
		{ChestPrizeType.Stars, "StarClaimed"},
		{ChestPrizeType.Spins, "SpinsClaimed"},
		{ChestPrizeType.Cash, "CashClaimed"},
		{ChestPrizeType.SlotCoins, "DailyBonusClaimed"},
		{ChestPrizeType.PirateAvatar, "AvatarClaimed"},
		{ChestPrizeType.SpecialPirateAvatar, "SpecialAvatarClaimed"}
	};
	
	private void Start()
	{
		// Both signals are fetched before subscribing, so CoinsAnimationHitsTopBar relies on Start
		// having run first.
		_rewardedCoinsHitTopBarSignal = JellyServiceLocator.GameplayContext.GetInstance<RewardedCoinsHitTopBarSignal>();
		_claimedButtonClicked = JellyServiceLocator.GameplayContext.GetInstance<IncentiveClaimButtonClickedSignal>();
		_claimedButtonClicked.AddListener(OnShieldRewardClaimed);
	}

	/// <summary>
	/// Handles every claimed prize type, not only shields: it fires the mapped claimed trigger and
	/// does nothing for a type missing from the map.
	/// </summary>
	private void OnShieldRewardClaimed(ChestsTriggerController.ChestPrizeType claimerdPrize)
	{
		if (_claimedTriggers.ContainsKey(claimerdPrize))
		{
			var trigger = _claimedTriggers[claimerdPrize];

			_chestAnimator.SetTrigger(trigger);
		}
	}

	public void RewardRecivedHandler(ChestPrizeType prizeType)
	{
		// Stars, for example, sets Star, then WoodenChestOpen, then WoodenChestAppear after the
		// switch; Cash uses one combined open-with-cash trigger instead of an item trigger plus
		// open.
		switch (prizeType)
		{
		    case ChestPrizeType.Cash:
		        TriggerWoodenChestOpenWithCash();
		        break;
		    case ChestPrizeType.Stars:
		        TriggerStar();
		        TriggerWoodenChestOpen();
		        break;
		    case ChestPrizeType.Shields:
		        TriggerShield();
		        TriggerWoodenChestOpen();
		        break;
		    case ChestPrizeType.SlotCoins:
		        TriggerDailyCoin();
		        TriggerWoodenChestOpen();
		        break;
		    case ChestPrizeType.Spins:
		        TriggerSpinBottle();
		        TriggerWoodenChestOpen();
		        break;
			// PirateAvatar, SpecialPirateAvatar and 0 land here: an error is logged, yet
			// WoodenChestAppear below still fires.
			default:
				Debug.LogError("VideoBonusClaimResponse not valid");
				break;
		}

		TriggerWoodenChestAppear();
	}

	public void CoinsAnimationHitsTopBar()
	{
		_rewardedCoinsHitTopBarSignal.Dispatch();
	}

	private void OnDestroy()
	{
		// Removing the listener keeps the signal from calling into this component after it has
		// been destroyed.
		_claimedButtonClicked = JellyServiceLocator.GameplayContext.GetInstance<IncentiveClaimButtonClickedSignal>();
		_claimedButtonClicked.RemoveListener(OnShieldRewardClaimed);
	}

	#region Chest_triggers
	private void TriggerWoodenChestOpenWithCash()
	{
		_chestAnimator.SetTrigger(WOODEN_CHEST_OPEN_WITH_CASH_TRIGGER);
	}

	private void TriggerWoodenChestAppear()
	{
		_chestAnimator.SetTrigger(WOODEN_CHEST_APPEAR_TRIGGER);
	}

	private void TriggerWoodenChestOpen()
	{
		_chestAnimator.SetTrigger(WOODEN_CHEST_OPEN_TRIGGER);
	}

	private void TriggerItemExitChest()
	{
		_chestAnimator.SetTrigger(ITEM_EXIT_CHEST_TRIGGER);
	}

	private void TriggerStar()
	{
		_chestAnimator.SetTrigger(STAR_TRIGGER);
	}

	private void TriggerShield()
	{
		_chestAnimator.SetTrigger(SHIELD_TRIGGER);
	}

	private void TriggerDailyCoin()
	{
		_chestAnimator.SetTrigger(DAILY_COIN_TRIGGER);
	}

	private void TriggerSpinBottle()
	{
		_chestAnimator.SetTrigger(SPIN_BOTTLE_TRIGGER);
	}

	private void TriggerAvatar()
	{
		_chestAnimator.SetTrigger(AVATAR_TRIGGER);
	}

	private void TriggerAvatarHideForDuplicate()
	{
		_chestAnimator.SetTrigger(AVATAR_HIDE_FOR_DUPLICATE_TRIGGER);
	}

	private void TriggerAvatarHide()
	{
		_chestAnimator.SetTrigger(AVATAR_HIDE_TRIGGER);
	}
	#endregion

	public void TriggerOpenOnClick()
	{
		_chestAnimator.SetTrigger(OPEN_ON_CLICK);
	}
	
	public void ResetOpenOnClick()
	{
		// Clears an OpenOnClick trigger the Animator has not consumed yet, so a stale click cannot
		// open the chest later.
		_chestAnimator.ResetTrigger(OPEN_ON_CLICK);
	}

	private void TriggerUI()
	{
		JellyServiceLocator.GameplayEventBus.ReportIncentiveChestUiTrigger();
	}

	public void PlayWoodenChestArrive()
	{
		// Each Play method wraps a single AudioManager.PlayFX call with a fixed sound type.
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestArrive);
	}

	public void PlayWoodenChestCash()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestCash);
	}

	public void PlayWoodenChestChestOpen1()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestChestOpen1);
	}

	public void PlayWoodenChestChestOpen2()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestChestOpen2);
	}

	public void PlayWoodenChestDailyCoin()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestDailyCoin);
	}

	public void PlayWoodenChestShield()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestShield);
	}

	public void PlayWoodenChestSpins()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestSpins);
	}

	public void PlaySpinsFill()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.SpinBarFill);
	}

	public void PlayWheelWinSpins()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WheelWinSpins);
	}

	public void PlayWoodenChestStar()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestStar);
	}

	public void PlayPremiumPurchaseCash()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.PremiumPurchaseCash);
	}

	public void PlayStarGain()
	{
		AudioManager.Instance.PlayFX(AudioManager.SoundFXType.StarGain);
	}

	/// <summary>
	/// Values start at 1, so default(ChestPrizeType), which is 0, matches no member and falls to
	/// the error branch of RewardRecivedHandler.
	/// </summary>
	public enum ChestPrizeType
	{
		Cash = 1,
		Spins = 2,
		Stars = 3,
		Shields = 4,
		SlotCoins = 5,
		PirateAvatar = 6,
		SpecialPirateAvatar = 7
	}
}
