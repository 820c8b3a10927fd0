/*
 * Attached to an animator state. It reports the hide-duplicate-avatar animation as started, but
 * only when that state exits, not when it is entered.
 */
using JellyTools;
using PirateKings.Game.MyPirateAvatar;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Game.MyPirateAvatar.AnimationBehaviours
{
    public class HideAvatarAnimationStarted : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            JellyServiceLocator.AnimationsEventBus.ReportHideDuplicateAvatarAnimationStarted();
        }
    }
}
