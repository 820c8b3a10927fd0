/*
 * Argument-free signal; the trigger, placement and optional funnel index are held in public
 * fields.
 */
using PirateKings.Managers.Analytics;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.IncentiveReward
{
  public class PlayIncentiveVideoSignal : Signal
  {
    public IncentiveTrigger Trigger;
    public RewardedVideoPlacementType Placement;
    public int? OutOfSpinFunnelIndex;

  }
}
