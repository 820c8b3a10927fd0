using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Gameplay.Wheel
{
    /// <summary>
    /// The wheel started spinning.
    /// </summary>
    public class WheelSpinStartSignal : Signal
    {
    }
}
