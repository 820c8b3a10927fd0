using strange.extensions.signal.impl;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Signals.Gameplay.Islands
{
    /// <summary>
    /// The player's island is fully built: sail to the next one. Carries the scene objects the
    /// completion sequence uses (set by the dispatcher before Dispatch).
    /// </summary>
    public class CompleteIslandSignal : Signal
    {
        public NextIslandMapPopup NextIslandPopupPrefab;
        public Transform NextIslandPopupContainer;
        public TopRightMenuSlider TopRightMenuSlider;
        public NavButton SlotNavButton;
        public NavButton MapNavButton;
    }
}
