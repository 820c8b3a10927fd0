using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Gameplay.Wheel
{
    /// <summary>
    /// The wheel stopped on a segment: carries the economy of that segment.
    /// </summary>
    public class WheelSpinEndSignal : Signal<WheelSegmentEconomy>
    {
    }
}
