/*
 * Brackets the wooden chest's idle state with signals. Entering the state dispatches the idle
 * start signal, and leaving it dispatches the idle end signal. Each signal is fetched from the
 * gameplay context at the moment it fires.
 */
using PirateKings.Framework.Signals.IncentiveReward;
using strange.extensions.command.impl;
using UnityEngine;
using JellyTools;

namespace PirateKings.Game.AnimationBehaviours
{
    public class WoodenChestIdleBehaviour : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            WoodenChestIdleStartSignal signal = JellyServiceLocator.GameplayContext.GetInstance<WoodenChestIdleStartSignal>();
            signal.Dispatch();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            WoodenChestIdleEndSignal signal = JellyServiceLocator.GameplayContext.GetInstance<WoodenChestIdleEndSignal>();
            signal.Dispatch();
        }
    }
}
