/*
 * Plays the premium store's purchase effects and reports their progress through IsPlaying and
 * three events. The cash and spins effects are coroutines the caller must run: each plays its
 * particle system for _purchaseFxSeconds and then stops it. The special offer hands the bundle
 * items to the bundle animation controller and relays its start, chest-open and end events. On end
 * it unsubscribes, clears IsPlaying and calls the caller's end callback before raising
 * SpecialOfferAnimationEnd. With no controller assigned, start and end fire at once, so callers
 * still get their callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Framework.Controllers.Store;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.FX;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Services
{
	/// <summary>
	/// The premium store's purchase effects: cash and spins bursts, and the special offer chest that opens and shows
	/// the bundle's items (through the BundlePurchasedAnimationController).
	/// </summary>
	public class PremiumStoreFxManager : MonoBehaviour, IPremiumStoreFxManager
	{
		[SerializeField] private BundlePurchasedAnimationController _bundlePurchasedAnimation;
		[SerializeField] private ParticleSystem _cashParticles;
		[SerializeField] private ParticleSystem _spinParticles;
		/// <summary>
		/// This is the length of the cash and spins effects. With the default 1.5, IsPlaying stays
		/// true for about 1.5 seconds after the coroutine starts.
		/// </summary>
		[SerializeField] private float _purchaseFxSeconds = 1.5f;

		private Action _specialOfferEndCallback;

		public event Action SpecialOfferAnimationStart;
		public event Action SpecialOfferChestOpen;
		public event Action SpecialOfferAnimationEnd;

		public bool IsPlaying { get; private set; }

		/// <summary>
		/// Returns the enumerator without starting it, so nothing plays until the caller runs it,
		/// for example with StartCoroutine.
		/// </summary>
		public IEnumerator PlayCashAnimation()
		{
			return PlayPurchaseFx(_cashParticles);
		}

		public IEnumerator PlaySpinAnimation()
		{
			return PlayPurchaseFx(_spinParticles);
		}

		public void PlaySpecialOfferAnimation(IList<BundleItem> bundleItems, Action endCallback)
		{
			// Only one callback is held. A second call before the first animation ends replaces
			// it, and the first caller's callback is dropped.
			_specialOfferEndCallback = endCallback;
			IsPlaying = true;

			if (_bundlePurchasedAnimation == null)
			{
				OnSpecialOfferAnimationStart();
				OnSpecialOfferAnimationEnd();
				return;
			}

			// Removing first keeps repeated plays from stacking handlers on the controller.
			_bundlePurchasedAnimation.AnimationStart -= OnSpecialOfferAnimationStart;
			_bundlePurchasedAnimation.AnimationStart += OnSpecialOfferAnimationStart;
			_bundlePurchasedAnimation.ChestOpen -= OnSpecialOfferChestOpen;
			_bundlePurchasedAnimation.ChestOpen += OnSpecialOfferChestOpen;
			_bundlePurchasedAnimation.End -= OnSpecialOfferAnimationEnd;
			_bundlePurchasedAnimation.End += OnSpecialOfferAnimationEnd;
			_bundlePurchasedAnimation.PlayPurchasedAnimation(bundleItems);
		}

		private IEnumerator PlayPurchaseFx(ParticleSystem particles)
		{
			IsPlaying = true;
			if (particles != null)
			{
				particles.Play();
			}
			yield return new WaitForSeconds(_purchaseFxSeconds);
			if (particles != null)
			{
				particles.Stop();
			}
			IsPlaying = false;
		}

		private void OnSpecialOfferAnimationStart()
		{
			SpecialOfferAnimationStart.SafeInvoke();
		}

		private void OnSpecialOfferChestOpen()
		{
			SpecialOfferChestOpen.SafeInvoke();
		}

		private void OnSpecialOfferAnimationEnd()
		{
			if (_bundlePurchasedAnimation != null)
			{
				_bundlePurchasedAnimation.AnimationStart -= OnSpecialOfferAnimationStart;
				_bundlePurchasedAnimation.ChestOpen -= OnSpecialOfferChestOpen;
				_bundlePurchasedAnimation.End -= OnSpecialOfferAnimationEnd;
			}

			IsPlaying = false;
			// The field is cleared before the callback runs, so a callback that starts another
			// special offer keeps the new callback it set.
			Action callback = _specialOfferEndCallback;
			_specialOfferEndCallback = null;
			callback.SafeInvoke();
			SpecialOfferAnimationEnd.SafeInvoke();
		}
	}
}
