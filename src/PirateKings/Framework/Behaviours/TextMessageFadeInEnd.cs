using System;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.Framework.Behaviours
{
    /// <summary>
    /// On the text message's fade in state: reports the end of the fade in.
    /// </summary>
    public class TextMessageFadeInEnd : StateMachineBehaviour
    {
        public event Action FadeInEnded;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            FadeInEnded.SafeInvoke();
        }
    }
}
