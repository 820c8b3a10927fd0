using System.Collections;
using UnityEngine;

/// <summary>
/// Helpers for legacy Animation clips.
/// </summary>
public static class AnimationUtil
{
    /// <summary>
    /// Plays a clip of the animation forwards, or backwards from its end, and finishes when the clip is over.
    /// </summary>
    public static IEnumerator Play(Animation animation, string clipName, bool reverse)
    {
        AnimationState state = animation[clipName];
        state.speed = reverse ? -1f : 1f;
        animation.Play(clipName);
        state.time = reverse ? state.length : 0f;

        yield return new WaitForSeconds(state.length);
    }
}
