using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.IncentiveReward
{
    /// <summary>
    /// The free chest's reward animation ended (an animator state exited).
    /// </summary>
    public class ChestRewardAnimationEndedSignal : Signal
    {
    }
}
