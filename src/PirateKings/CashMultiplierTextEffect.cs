/*
 * Shows the multiplier as "x" plus the number (3 becomes "x3") and fires the animator's Play
 * trigger. It returns a promise that a coroutine resolves after _effectDuration seconds (1.5 by
 * default), right after the object is deactivated. The object must be active when called, because
 * StartCoroutine runs on it.
 */
using System.Collections;
using RSG;
using TMPro;
using UnityEngine;

namespace PirateKings
{
    /// <summary>
    /// The "xN" text shown over an attack whose cash was multiplied: plays its animation, then hides itself.
    /// </summary>
    public class CashMultiplierTextEffect : MonoBehaviour
    {
        private const string PLAY_TRIGGER = "Play";

        [SerializeField] private TextMeshProUGUI _multiplierText;
        [SerializeField] private Animator _animator;
        [SerializeField] private float _effectDuration = 1.5f;

        public IPromise PlayAttackMultiplierEffect(int multiplier)
        {
            var promise = new Promise();
            _multiplierText.text = "x" + multiplier;
            _animator.SetTrigger(PLAY_TRIGGER);
            StartCoroutine(WaitForEffectEnd(promise));
            return promise;
        }

        private IEnumerator WaitForEffectEnd(Promise promise)
        {
            yield return new WaitForSeconds(_effectDuration);
            gameObject.SetActive(false);
            promise.Resolve();
        }
    }
}
