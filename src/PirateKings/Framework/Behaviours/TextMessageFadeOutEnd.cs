using System;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.Framework.Behaviours
{
    /// <summary>
    /// On the text message's fade out state: reports the end of the fade out.
    /// </summary>
    public class TextMessageFadeOutEnd : StateMachineBehaviour
    {
        public event Action FadeOutEnded;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            FadeOutEnded.SafeInvoke();
        }
    }
}
