/*
 * Drives the three-chest Animator and reports back to its owner. Callers fire triggers for chest
 * selection, reward reveal and claim. SubscribeToEvents builds an AnimatorEventTriggersController
 * that pairs the ClaimedReward state name with OnSequenceCompleted, which raises
 * AnimationSequenceCompleted, so it must run before that callback can arrive;
 * UnsubscribeFromEvents disposes it. The other public methods each play a single sound through
 * AudioManager.
 */
using System;
using System.Collections.Generic;
using Experiments.PirateKings.Animation;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using UnityEngine;

public class MGAPChestsAnimationsController : MonoBehaviour
{
    private const string LEFT_CHEST_SELECTED_ANIMATION_TRIGGER = "LSelected";
    private const string MIDDLE_CHEST_SELECTED_ANIMATION_TRIGGER = "MSelected";
    private const string RIGHT_CHEST_SELECTED_ANIMATION_TRIGGER = "RSelected";

    private const string REVEAL_REWARDS_ANIMATION_TRIGGER = "RevealRewards";
    private const string SHOW_SPINS_REWARD_ANIMATION_TRIGGER = "ShowSpinsReward";
    private const string SHOW_CASH_REWARD_ANIMATION_TRIGGER = "ShowCashReward";
    private const string SHOW_SPIN_REGENERATION_PU_REWARD_ANIMATION_TRIGGER = "ShowPURegenerationReward";
    private const string SHOW_SPIN_CAP_PU_REWARD_ANIMATION_TRIGGER = "ShowSpinCapPUReward";
    private const string CLAIMED_ANIMATION_TRIGGER = "Claimed";
    /// <summary>
    /// This is a state name, not a trigger, and it is used only as the name handed to the event
    /// watcher.
    /// </summary>
    private const string CLAIMED_ANIMATION_STATE_NAME = "ClaimedReward";

    private AnimatorEventTriggersController _animatorEventController;

    [SerializeField] private Animator _chestsAnimator;

    /// <summary>
    /// Maps a chest index to its selection trigger: 0 is left, 1 middle and 2 right. Any other
    /// index makes the List indexer throw ArgumentOutOfRangeException.
    /// </summary>
    private readonly List<string> _selectedChestAnimationByIndex = new List<string>()
    {
        LEFT_CHEST_SELECTED_ANIMATION_TRIGGER,
        MIDDLE_CHEST_SELECTED_ANIMATION_TRIGGER,
        RIGHT_CHEST_SELECTED_ANIMATION_TRIGGER
    };

    public event Action AnimationSequenceCompleted;
    public event Action ConsumeRewardTriggered;

    public void SubscribeToEvents()
    {
        var animatedTriggers = new AnimatorEventTriggerData[]
        {
            new AnimatorEventTriggerData(CLAIMED_ANIMATION_STATE_NAME, OnSequenceCompleted)
        };

        // The controller holds the animator and the state/callback pairs until it is disposed in
        // UnsubscribeFromEvents.
        _animatorEventController = new AnimatorEventTriggersController(_chestsAnimator, animatedTriggers);
    }

    public void UnsubscribeFromEvents()
    {
        // Calling this before SubscribeToEvents finds nothing to dispose and does nothing.
        if (_animatorEventController != null)
        {
            _animatorEventController.Dispose();
        }
    }

    public void PlayRevealAnimation(MiniGameAfterPurchaseRewardType rewardWonType)
    {
        // Any looping effect is stopped before the reveal starts.
        StopFxLoop();
        // RevealRewards and the reward-specific trigger are set in the same call, so both are
        // pending when the Animator next checks transitions; a reward type with no case sets only
        // RevealRewards.
        _chestsAnimator.SetTrigger(REVEAL_REWARDS_ANIMATION_TRIGGER);

        switch (rewardWonType)
        {
            case MiniGameAfterPurchaseRewardType.Cash:
                _chestsAnimator.SetTrigger(SHOW_CASH_REWARD_ANIMATION_TRIGGER);
                break;
            case MiniGameAfterPurchaseRewardType.Spins:
                _chestsAnimator.SetTrigger(SHOW_SPINS_REWARD_ANIMATION_TRIGGER);
                break;
            case MiniGameAfterPurchaseRewardType.PowerUpSpinRegeneration:
                _chestsAnimator.SetTrigger(SHOW_SPIN_REGENERATION_PU_REWARD_ANIMATION_TRIGGER);
                break;
            case MiniGameAfterPurchaseRewardType.PowerUpSpinCap:
                _chestsAnimator.SetTrigger(SHOW_SPIN_CAP_PU_REWARD_ANIMATION_TRIGGER);
                break;
        }
    }

    public void PlayChestSelectedAnimation(int chestIndex)
    {
        string animationTrigger = _selectedChestAnimationByIndex[chestIndex];
        _chestsAnimator.SetTrigger(animationTrigger);
    }

    public void PlayClaimedAnimation()
    {
        _chestsAnimator.SetTrigger(CLAIMED_ANIMATION_TRIGGER);
    }

    public void ConsumeReward()
    {
        // Only raises ConsumeRewardTriggered, which the 3-chests view passes on as its
        // ConsumeTriggered event.
        ConsumeRewardTriggered.SafeInvoke();
    }

    private void OnSequenceCompleted()
    {
        // Called by the event watcher for the ClaimedReward state.
        AnimationSequenceCompleted.SafeInvoke();
    }

#region OldAnimationEventCallbacks

    /// <summary>
    /// Stops whatever FX loop AudioManager is playing; PlayRevealAnimation also calls it first.
    /// </summary>
    public void StopFxLoop()
    {
        AudioManager.Instance.StopFXLoop();
    }
    
    /// <summary>
    /// Each method below takes no arguments and plays one AudioManager effect. Some share an
    /// effect, e.g. PlayChosenChestCashSoundFx and PlayWoodenChestCash both play WoodenChestCash.
    /// </summary>
    public void PlayChosenChestArriveSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestArrive);
    }

    public void PlayChosenChestCashSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestCash);
    }    
    
    /// <summary>
    /// Plays the same BottleGlassBreak effect as PlayBottleGlassBreak.
    /// </summary>
    public void PlayChosenChestPowerUpSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.BottleGlassBreak);
    }
    
    public void PlayOpenChestSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestChestOpen1);
    }

    public void PlayChestsRevealSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.MiniGame3ChestsRevealChests);
    }

    public void PlayWoodenChestCash()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestCash);
    }

    public void PlayTreasureChestZoom()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.TreasureChestZoom);
    }

    public void PlayBottleGlassBreak()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.BottleGlassBreak);
    }

    public void PlayGodSound()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.GodSound);
    }

    public void PlayChestsIdleSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.MiniGame3ChestsChestIdle);
    }

    public void PlayChestPoofSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.ItemsDisappearPoof);
    }

    public void PlayChestArriveSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.MiniGame3ChestsChestArrive);
    }

    public void PlayChosenChestChestOpen2SoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.WoodenChestChestOpen2);
    }

    public void PlayYouWinSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.MiniGame3ChestsYouWinPopup);
    }    
    
    public void PlaySpinsSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.PremiumPurchaseSpins);
    }
    
    public void PlaySpinsBarFillSoundFx()
    {
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.SpinBarFill);
    }
#endregion
}
