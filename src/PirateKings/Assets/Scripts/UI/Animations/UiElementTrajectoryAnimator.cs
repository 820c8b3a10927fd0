/*
 * Flies copies of a prefab from FromPosition to ToPosition. AnimateWithInstantiatePrefab starts
 * one coroutine per request. It instantiates ParticlesAmount copies, pausing
 * DelayBetweenInstantiation between them, and starts a FlyElement coroutine for each. Each copy
 * moves for _flyTime seconds on an eased straight line with a sine arc added upward. One flag
 * array per request makes FirstTimeReachedTarget fire once per request.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PirateKings.Assets.Scripts.UI.Animations
{
    /// <summary>
    /// Flies copies of a UI element prefab (coins, points) along an arc from one position to another, one after the
    /// other, frame by frame. Raises FirstTimeReachedTarget when the first copy of a request arrives.
    /// </summary>
    public class UiElementTrajectoryAnimator : MonoBehaviour
    {
        [SerializeField]
        private GameObject _elementPrefab;

        [SerializeField]
        private Transform _elementsContainer;

        [SerializeField]
        private float _flyTime = 0.6f;

        [SerializeField]
        private float _arcHeight = 100f;

        [SerializeField]
        private Easing.EaseType _flyEase = Easing.EaseType.EaseInQuad;

        public event Action FirstTimeReachedTarget;

        public void AnimateWithInstantiatePrefab(PrefabTrajectoryAnimationRequest request)
        {
            StartCoroutine(AnimateElements(request));
        }

        private IEnumerator AnimateElements(PrefabTrajectoryAnimationRequest request)
        {
            // The flag is a one-element array because an iterator cannot take a ref parameter. All
            // copies of this request share it, while a second request gets its own.
            var reachedFirst = new bool[1];

            for (int i = 0; i < request.ParticlesAmount; i++)
            {
                var element = (GameObject)Instantiate(_elementPrefab, request.FromPosition, Quaternion.identity);
                // Passing true keeps the world position set by Instantiate.
                element.transform.SetParent(_elementsContainer != null ? _elementsContainer : transform, true);
                element.SetActive(true);
                StartCoroutine(FlyElement(element, request, reachedFirst));

                // There is no wait after the last copy. With 5 copies and a delay of 0.1, the last
                // copy starts 0.4 seconds after the first. With 0 copies, nothing flies and the
                // event never fires.
                if (i < request.ParticlesAmount - 1)
                {
                    yield return new WaitForSeconds(request.DelayBetweenInstantiation);
                }
            }
        }

        private IEnumerator FlyElement(GameObject element, PrefabTrajectoryAnimationRequest request, bool[] reachedFirst)
        {
            Transform elementTransform = element.transform;
            float elapsed = 0f;

            while (elapsed < _flyTime)
            {
                elapsed += Time.deltaTime;
                float progress = Mathf.Clamp01(elapsed / _flyTime);
                Vector3 position = Vector3.Lerp(request.FromPosition, request.ToPosition, Easing.Ease(_flyEase, progress));
                // The sine is 0 at both ends and 1 at progress 0.5. With an _arcHeight of 100, the
                // copy rises 100 units above the eased line halfway through, following time rather
                // than eased distance.
                position.y += Mathf.Sin(progress * Mathf.PI) * _arcHeight;
                elementTransform.position = position;
                yield return null;
            }

            // The final position is set exactly to the target, whatever the last frame computed.
            elementTransform.position = request.ToPosition;

            // The first copy to arrive raises the event. With equal fly times, this is the first
            // one instantiated.
            if (!reachedFirst[0])
            {
                reachedFirst[0] = true;
                if (FirstTimeReachedTarget != null)
                {
                    FirstTimeReachedTarget();
                }
            }

            if (request.DestroyWhenTargetReached)
            {
                // Without this flag the copies stay at the target.
                Destroy(element);
            }
        }
    }
}
