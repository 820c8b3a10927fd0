/*
 * On state exit, using the overload that also receives the controller playable, fetches the chest
 * reward ended signal from the gameplay context and dispatches it.
 */
using PirateKings.Framework.Signals.IncentiveReward;
using strange.extensions.command.impl;
using UnityEngine;
using JellyTools;

namespace PirateKings.Game.AnimationBehaviours
{
    public class ChestRewardAnimationEnded : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller)
        {
            ChestRewardAnimationEndedSignal signal = JellyServiceLocator.GameplayContext.GetInstance<ChestRewardAnimationEndedSignal>();
            signal.Dispatch();
        }
    }
}
