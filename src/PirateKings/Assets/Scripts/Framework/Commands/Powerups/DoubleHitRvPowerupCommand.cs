/*
 * Gives the double-hit powerup for watching a rewarded video instead of paying. PurchasePowerup
 * subscribes to the watched event and dispatches the video signal, and the event handler either
 * plays the purchase effect or releases the command.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.Signals.Powerups;
using PirateKings.Framework.Signals.IncentiveReward;
using PirateKings.Game.Events;

namespace PirateKings.Assets.Scripts.Framework.Commands.Powerups
{
  public class DoubleHitRvPowerupCommand : BuyPowerupCommand
  {
    public DoubleHitRvPowerupCommand(BuyPowerupButtonClickSignalData data) : base(data)
    {
    }

    [Inject]
    public PlayIncentiveVideoSignal PlayIncentiveVideoSignal { get; set; }

    [Inject]
    public IPirateKingsGameplayEventBus GameplayEventBus { get; set; }

    protected override void PurchasePowerup(PowerupBase powerup)
    {
      // Removing before adding keeps exactly one subscription even if this runs twice.
      GameplayEventBus.DoubleHitPowerupRvWatched -= OnDoubleHitPowerupRvWatched;
      GameplayEventBus.DoubleHitPowerupRvWatched += OnDoubleHitPowerupRvWatched;

      PlayIncentiveVideoSignal.Trigger = PirateKings.Managers.Analytics.IncentiveTrigger.Attack;
      PlayIncentiveVideoSignal.Placement = RewardedVideoPlacementType.DoubleHitPowerupRV;
      PlayIncentiveVideoSignal.Dispatch();
    }

    private void OnDoubleHitPowerupRvWatched(bool success)
    {
      // Unsubscribing first means a later video result can't reach this finished command.
      GameplayEventBus.DoubleHitPowerupRvWatched -= OnDoubleHitPowerupRvWatched;

      if (success)
      {
        PowerupFxManager.PlayStorePowerupPurchasedFx(_powerupData.PowerupIcon,
          _powerupData.PowerupType, OnBottleAnimationOnReachedCenter, OnFxComplete);
      }
      else
      {
        Debugger.Log("Failed to purchase double hit powerup");

        // A failed video ends with Release rather than Fail, and Release still hides the loader
        // and unlocks input.
        Release();
      }
    }
  }
}
