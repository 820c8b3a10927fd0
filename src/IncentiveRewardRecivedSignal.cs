/*
 * Signal whose listeners each receive the VideoBonusClaimResponse passed to Dispatch.
 */
using PirateKings.Framework.Signals.IncentiveReward;
using strange.extensions.signal.impl;

public class IncentiveRewardRecivedSignal : Signal<VideoBonusClaimResponse>
{
}
