using System;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.Framework.Behaviours
{
    /// <summary>
    /// On the last state of the bundle purchase (chest) animation: reports the animation's end.
    /// </summary>
    public class SpecialOfferBundlePurchaseAnimationEnd : StateMachineBehaviour
    {
        public event Action End;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            End.SafeInvoke();
        }
    }
}
