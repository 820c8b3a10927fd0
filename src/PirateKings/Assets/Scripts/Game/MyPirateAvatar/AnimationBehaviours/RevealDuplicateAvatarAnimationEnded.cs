/*
 * Attached to an animator state. It reports the reveal-duplicate-avatar animation as ended as soon
 * as that state is entered.
 */
using JellyTools;
using PirateKings.Game.MyPirateAvatar;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Game.MyPirateAvatar.AnimationBehaviours
{
    public class RevealDuplicateAvatarAnimationEnded : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            JellyServiceLocator.AnimationsEventBus.ReportRevealDuplicateAvatarAnimationEnded();
        }
    }
}
