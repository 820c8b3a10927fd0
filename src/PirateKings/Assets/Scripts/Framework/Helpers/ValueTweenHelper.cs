/*
 * Animates a float between two values over a duration by running a per-frame coroutine on the
 * shared coroutine service, resolving the returned promise when it ends.
 */
using System;
using RSG;
using System.Collections;
using JellyTools.Extensions;
using PirateKings.Framework.Services;
using UnityEngine;
using JellyTools;

namespace PirateKings.Assets.Scripts.Framework.Helpers
{
    public static class ValueTweenHelper
    {
        public static IPromise Tween(float from, float to, float duration, Action<float> progressCallbck)
        {
            var promise = new Promise();
            CoroutineService.StartCoroutine(TweenInternal(promise, from, to, duration, progressCallbck));
            return promise;
        }

        static IEnumerator TweenInternal(Promise promise, float from, float to, float duration, Action<float> progressCallbck)
        {
            float initialTime = Time.time;
            float timeFactor = 0f;
            // The do-while reports the start value on the first frame and runs until the factor
            // passes 1. Mathf.Lerp clamps the factor, so the last report is exactly to; for
            // example, duration 0.5 with 0.6 seconds elapsed gives factor 1.2 and value to.
            do
            {
                timeFactor = (Time.time - initialTime) / duration;
                var value = Mathf.Lerp(from, to, timeFactor);
                progressCallbck.SafeInvoke(value);
                yield return null;
            }
            while (timeFactor <= 1f);
            promise.Resolve();
        }

        static ICoroutineService CoroutineService { get { return JellyServiceLocator.CoroutineService; } }
    }
}
