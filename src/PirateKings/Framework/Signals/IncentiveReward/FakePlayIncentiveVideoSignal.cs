/*
 * Argument-free signal that carries its trigger, placement, prize and avatar data in fields on the
 * instance. Nullable ints mark the funnel index, amount and version as possibly unset.
 */
using PirateKings.Managers.Analytics;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.IncentiveReward
{
  public class FakePlayIncentiveVideoSignal : Signal
  {
    public IncentiveTrigger Trigger;
    public RewardedVideoPlacementType Placement;
    public int? OutOfSpinFunnelIndex;

    public bool MakeRealRequest { get; set; }

    public ChestsTriggerController.ChestPrizeType PrizeType { get; set; }

    public int? Amount { get; set; }

    public string PirateAvatarId { get; set; }

    public int? PirateAvatarVersion { get; set; }
  }
}
