/*
 * Shakes this transform by placing it each frame at a random point within amount of a saved rest
 * position until duration elapses, then puts it back at rest. Shake, Stop and the coroutine share
 * the rest position, the running routine and the shaking flag.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the game camera: moves it randomly around its rest position for a while (hits, explosions, the chest lid).
/// </summary>
public class CameraShake : JellySingleton<CameraShake, CameraShake>
{
    private Vector3 _restPosition;
    private Coroutine _shakeRoutine;
    private bool _isShaking;

    public void Shake(float duration, float amount)
    {
        // A shake started during a shake keeps the first rest position, not the displaced one, and
        // replaces the old coroutine.
        if (!_isShaking)
        {
            _restPosition = transform.localPosition;
        }
        else if (_shakeRoutine != null)
        {
            StopCoroutine(_shakeRoutine);
        }

        _isShaking = true;
        _shakeRoutine = StartCoroutine(ShakeRoutine(duration, amount));
    }

    public void Stop()
    {
        if (!_isShaking)
        {
            return;
        }

        if (_shakeRoutine != null)
        {
            StopCoroutine(_shakeRoutine);
            _shakeRoutine = null;
        }

        transform.localPosition = _restPosition;
        _isShaking = false;
    }

    private IEnumerator ShakeRoutine(float duration, float amount)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            transform.localPosition = _restPosition + Random.insideUnitSphere * amount;
            yield return null;
        }

        transform.localPosition = _restPosition;
        _shakeRoutine = null;
        _isShaking = false;
    }
}
