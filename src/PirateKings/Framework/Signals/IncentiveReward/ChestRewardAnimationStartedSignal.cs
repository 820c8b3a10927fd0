using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.IncentiveReward
{
    /// <summary>
    /// The free chest's reward animation started (an animator state entered).
    /// </summary>
    public class ChestRewardAnimationStartedSignal : Signal
    {
    }
}
