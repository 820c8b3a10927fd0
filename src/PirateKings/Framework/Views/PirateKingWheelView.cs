using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The bet wheel in the gameplay scene: its segments, in the order of the wheel's economies.
    /// </summary>
    public class PirateKingWheelView : View
    {
        public WheelBetSegmentView[] Segments = new WheelBetSegmentView[0];
    }
}
