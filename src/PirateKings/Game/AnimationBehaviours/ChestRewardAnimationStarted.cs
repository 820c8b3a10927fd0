/*
 * On state entry, using the overload that also receives the controller playable, fetches the chest
 * reward started signal from the gameplay context and dispatches it.
 */
using PirateKings.Framework.Signals.IncentiveReward;
using strange.extensions.command.impl;
using UnityEngine;
using JellyTools;

namespace PirateKings.Game.AnimationBehaviours
{
    public class ChestRewardAnimationStarted : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller)
        {
            ChestRewardAnimationStartedSignal signal = JellyServiceLocator.GameplayContext.GetInstance<ChestRewardAnimationStartedSignal>();
            signal.Dispatch();
        }
    }
}
