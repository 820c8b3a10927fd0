/*
 * Attached to an animator state. On entry, it reports to the event bus that the enemy bucket went
 * away.
 */
using JellyTools;
using PirateKings.Game.MyPirateAvatar;
using UnityEngine;

namespace PirateKings.Game.MyPirateAvatar.AnimationBehaviours
{
    public class EnemyBucketWentAway : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            JellyServiceLocator.AnimationsEventBus.ReportEnemyBucketWentAway();
        }
    }
}
