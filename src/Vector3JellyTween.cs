using System;
using UnityEngine;

/// <summary>
/// Base of the Jelly transform tweens: moves one Vector3 of the transform (position, scale, rotation) to a target
/// over time, frame by frame. The target, time, ease and delay set in the inspector are used by Play().
/// </summary>
public abstract class Vector3JellyTween : MonoBehaviour
{
    public Vector3 Target;
    public float Time = 1f;
    public Easing.EaseType EaseType = Easing.EaseType.Linear;
    public float Delay;

    public Action OnTweenComplete;

    private Vector3 _from;
    private Vector3 _to;
    private float _duration;
    private float _delay;
    private float _elapsed;
    private bool _isPlaying;
    private Easing.EaseType _easeType;

    public bool IsPlaying
    {
        get { return _isPlaying; }
    }

    protected abstract Vector3 Value { get; set; }

    /// <summary>
    /// Adds the tween to the object if it has none, and plays it to the given value.
    /// </summary>
    public static T Play<T>(GameObject target, Vector3 to, float time) where T : Vector3JellyTween
    {
        T tween = target.GetComponent<T>();
        if (tween == null)
        {
            tween = target.AddComponent<T>();
        }

        tween.Play(to, time);
        return tween;
    }

    public void Play()
    {
        Play(Target, Time, EaseType, Delay);
    }

    public void Play(Vector3 to, float time)
    {
        Play(to, time, Easing.EaseType.Linear, 0f);
    }

    public void Play(Vector3 to, float time, Easing.EaseType easeType)
    {
        Play(to, time, easeType, 0f);
    }

    public void Play(Vector3 to, float time, Easing.EaseType easeType, float delay)
    {
        _from = Value;
        _to = to;
        _duration = time;
        _easeType = easeType;
        _delay = delay;
        _elapsed = 0f;
        _isPlaying = true;

        if (_delay <= 0f && _duration <= 0f)
        {
            Complete();
        }
    }

    public void Stop()
    {
        _isPlaying = false;
    }

    private void Update()
    {
        if (!_isPlaying)
        {
            return;
        }

        float deltaTime = UnityEngine.Time.deltaTime;
        if (_delay > 0f)
        {
            _delay -= deltaTime;
            if (_delay > 0f)
            {
                return;
            }

            deltaTime = -_delay;
            _delay = 0f;
            _from = Value;
        }

        _elapsed += deltaTime;
        if (_duration <= 0f || _elapsed >= _duration)
        {
            Complete();
            return;
        }

        Value = Vector3.LerpUnclamped(_from, _to, Easing.Ease(_easeType, _elapsed / _duration));
    }

    private void Complete()
    {
        _isPlaying = false;
        Value = _to;

        if (OnTweenComplete != null)
        {
            OnTweenComplete();
        }
    }
}
