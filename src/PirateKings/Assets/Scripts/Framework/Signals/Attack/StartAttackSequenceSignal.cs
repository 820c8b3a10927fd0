using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.Attack
{
    /// <summary>
    /// The wheel landed on attack: starts the attack sequence for the spin's result
    /// (forcedAfterDisconnection: the attack was owed from a spin before a disconnection).
    /// </summary>
    public class StartAttackSequenceSignal : Signal<SpinWheelResponse, bool>
    {
    }
}
