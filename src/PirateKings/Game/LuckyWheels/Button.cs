using PirateKings.GUI;
using UnityEngine;

namespace PirateKings.Game.LuckyWheels
{
    /// <summary>
    /// The big "Pirate Kings" button of the wheel screen, as the game context binds it (IPirateKingsButton): the
    /// tutorial and the GUI point at it through its transform.
    /// </summary>
    public class Button : MonoBehaviour, IPirateKingsButton
    {
        public Transform ButtonTransform
        {
            get { return transform; }
        }
    }
}
