/*
 * Polls an animator's layer-0 state on each frame raised by the helper object's OnUpdateFrame and
 * fires callbacks on moves into and out of named states. A per-trigger flag remembers whether the
 * previous frame was in that state, so each callback fires once per change rather than every
 * frame. The subscription lasts until Dispose, or until the animator is destroyed.
 */
using System;
using global::JellyTools.Utils;
using UnityEngine;

namespace Experiments.PirateKings.Animation
{
    /// <summary>
    /// Watches an animator frame by frame and calls the enter/exit callbacks of the watched states when the animator's
    /// current state becomes one of them or stops being it. Dispose stops watching.
    /// </summary>
    public class AnimatorEventTriggersController : IDisposable
    {
        private readonly Animator _animator;
        private readonly AnimatorEventTriggerData[] _triggers;
        /// <summary>
        /// Runs parallel to _triggers and starts all false, so a watched state that is already
        /// current on the first frame fires OnEnter then.
        /// </summary>
        private readonly bool[] _isInState;
        private bool _isDisposed;

        public AnimatorEventTriggersController(Animator animator, AnimatorEventTriggerData[] triggers)
        {
            _animator = animator;
            _triggers = triggers ?? new AnimatorEventTriggerData[0];
            _isInState = new bool[_triggers.Length];

            JBMonoHelper.HelperGameObject.OnUpdateFrame += OnUpdateFrame;
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            JBMonoHelper.HelperGameObject.OnUpdateFrame -= OnUpdateFrame;
        }

        private void OnUpdateFrame()
        {
            if (_animator == null)
            {
                // A destroyed animator compares equal to null in Unity, and the controller then
                // unsubscribes itself.
                Dispose();
                return;
            }

            AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);

            // Callbacks run in array order. When one frame moves from state A to state B, A's
            // OnExit comes before B's OnEnter only if A is listed first.
            for (int i = 0; i < _triggers.Length; i++)
            {
                AnimatorEventTriggerData trigger = _triggers[i];
                bool isInState = stateInfo.IsName(trigger.StateName);
                if (isInState == _isInState[i])
                {
                    continue;
                }

                _isInState[i] = isInState;
                Action callback = isInState ? trigger.OnEnter : trigger.OnExit;
                if (callback != null)
                {
                    callback();
                }
            }
        }
    }
}
