using System;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Game.AnimationBehaviours.Powerups
{
    /// <summary>
    /// On the pick-axe animation (faster miners powerup bought): reports when its state is left.
    /// </summary>
    public class PickAxeAnimationEndedBehavior : StateMachineBehaviour
    {
        public event Action PickAxeAnimationEnded;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            if (PickAxeAnimationEnded != null)
            {
                PickAxeAnimationEnded();
            }
        }
    }
}
