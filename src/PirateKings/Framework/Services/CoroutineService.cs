/*
 * Runs coroutines and delays on the shared JBMonoHelper helper object and relays its
 * once-per-second tick as the EachSecond event, so services that are not MonoBehaviours can
 * schedule work.
 */
using System;
using System.Collections;
using JellyTools.Extensions;
using JellyTools.Utils;
using RSG;
using UnityEngine;

namespace PirateKings.Framework.Services
{
	public class CoroutineService : ICoroutineService
	{
		public CoroutineService()
		{
			JBMonoHelper.HelperGameObject.EverySecond += OnEverySecond;
		}
		
		public event Action EachSecond;

		public Coroutine StartCoroutine(IEnumerator coroutineBody)
		{
			return JBMonoHelper.HelperGameObject.StartCoroutine(coroutineBody);
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			if (coroutine == null) {
				return;
			}
			
			JBMonoHelper.HelperGameObject.StopCoroutine(coroutine);
		}

		public Coroutine WaitFor(Action callback, float delay)
		{
			// A zero or negative delay runs the callback at once and returns null. StopCoroutine
			// ignores null, so callers can pass the result straight back to it.
			if (delay <= 0f) {
				callback.SafeInvoke();
				return null;
			}
			
			return StartCoroutine(WaitForCoroutine(callback, delay));
		}

		public IPromise WaitFor(float delay)
		{
			var promise = new Promise();
			WaitFor(() => promise.Resolve(), delay);
			return promise;
		}

		private void OnEverySecond()
		{
			EachSecond.SafeInvoke();
		}

		private IEnumerator WaitForCoroutine(Action callback, float delay)
		{
			yield return new WaitForSeconds(delay);
			callback.SafeInvoke();
		}
	}
}
