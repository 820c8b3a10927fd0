using UnityEngine;

namespace PirateKings.GUI
{
    /// <summary>
    /// The big spin button of the wheel, as the tutorial and the GUI see it: where it is on screen.
    /// </summary>
    public interface IPirateKingsButton
    {
        Transform ButtonTransform { get; }
    }
}
