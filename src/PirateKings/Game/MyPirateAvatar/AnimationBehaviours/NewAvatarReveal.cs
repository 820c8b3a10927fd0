/*
 * Attached to an animator state. On exit, it reports to the event bus that the avatar reveal
 * animation has finished.
 */
using JellyTools;
using PirateKings.Game.MyPirateAvatar;
using UnityEngine;

namespace PirateKings.Game.MyPirateAvatar.AnimationBehaviours
{
    public class NewAvatarReveal : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            JellyServiceLocator.AnimationsEventBus.ReportAvatarRevealAnimationFinished();
        }
    }
}
