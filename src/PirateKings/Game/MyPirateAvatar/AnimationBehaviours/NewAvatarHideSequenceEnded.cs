/*
 * Attached to an animator state. On exit, it reports that the hide animation after buying a new
 * pirate avatar has finished.
 */
using JellyTools;
using UnityEngine;

namespace PirateKings.Game.MyPirateAvatar.AnimationBehaviours
{
    public class NewAvatarHideSequenceEnded : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            JellyServiceLocator.AnimationsEventBus.ReportNewPirateAvatarBoughtHideAnimationFinished();
        }
    }
}
