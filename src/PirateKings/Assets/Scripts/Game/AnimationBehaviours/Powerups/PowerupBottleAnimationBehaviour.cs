/*
 * When its animator state exits, reports the powerup bottle state chosen in the inspector as
 * completed on the animations event bus.
 */
using JellyTools;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Game.AnimationBehaviours.Powerups
{
    public class PowerupBottleAnimationBehaviour : StateMachineBehaviour
    {
        [SerializeField]
        private PowerupBottleAnimationState _state;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            JellyServiceLocator.AnimationsEventBus.ReportPowerupAnimationStateCompleted(_state);
        }
    }
}
