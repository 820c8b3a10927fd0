/*
 * Brackets one animator state with two event bus reports. Entering the state reports the enemy
 * bucket as near the island, and leaving it reports the bucket as going out from the island.
 */
using JellyTools;
using PirateKings.Game.MyPirateAvatar;
using UnityEngine;

namespace PirateKings.Game.MyPirateAvatar.AnimationBehaviours
{
    public class EnemyBucketCameNearTheIsland: StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            JellyServiceLocator.AnimationsEventBus.ReportEnemyBucketCameNearTheIsland();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            JellyServiceLocator.AnimationsEventBus.ReportEnemyBucketGoOutFromTheIsland();
        }
    }
}
