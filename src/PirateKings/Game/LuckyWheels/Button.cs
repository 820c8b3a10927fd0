using PirateKings.GUI;
using UnityEngine;

namespace PirateKings.Game.LuckyWheels
{
    /// <summary>
    /// The big "Pirate Kings" button of the wheel screen, as the game context binds it (IPirateKingsButton): the
    /// tutorial and the GUI point at it through its transform; a touch spins the wheel.
    /// </summary>
    public class Button : MonoBehaviour, IPirateKingsButton, ITouchable
    {
        public void OnTouch()
        {
            Wheel.Instance.Spin(false);
        }

        public Transform ButtonTransform
        {
            get { return transform; }
        }
    }
}
