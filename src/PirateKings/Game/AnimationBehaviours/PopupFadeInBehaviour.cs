/*
 * Exposes one animator state as two signals: FadeInStateEnter fires on entry and FadeInStateExit
 * on exit. Each behaviour instance owns its own pair, so listeners subscribe to that instance.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace PirateKings.Game.AnimationBehaviours
{
    public class PopupFadeInBehaviour : StateMachineBehaviour
    {
        public Signal FadeInStateEnter = new Signal();
        public Signal FadeInStateExit = new Signal();

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            FadeInStateEnter.Dispatch();
        }
        
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            FadeInStateExit.Dispatch();
        }
    }
}
