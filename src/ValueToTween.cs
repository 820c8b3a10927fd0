/*
 * Play sets the range, duration, ease, delay and loop flag and reports the start value at once;
 * Update then waits out the delay, reports the eased value each frame and ends with Complete,
 * which stops and reports the end value before OnTweenComplete, while a looping tween restarts
 * from the start value instead.
 */
using System;
using UnityEngine;

/// <summary>
/// Tweens a float from one value to another over time, frame by frame, and reports each value on the way.
/// The listener does whatever the value stands for (a scale, a fill width, a counting amount...).
/// </summary>
public class ValueToTween : MonoBehaviour
{
    public Action<float> OnValueChanged;
    public Action OnTweenComplete;

    private float _from;
    private float _to;
    private float _duration;
    private float _delay;
    private float _elapsed;
    private bool _loop;
    private bool _isPlaying;
    private Easing.EaseType _easeType;

    public bool IsPlaying
    {
        get { return _isPlaying; }
    }

    public float CurrentValue { get; private set; }

    public void Play(float from, float to, float time)
    {
        Play(from, to, time, Easing.EaseType.Linear, 0f, false);
    }

    public void Play(float from, float to, float time, Easing.EaseType easeType)
    {
        Play(from, to, time, easeType, 0f, false);
    }

    public void Play(float from, float to, float time, Easing.EaseType easeType, float delay, bool loop)
    {
        _from = from;
        _to = to;
        _duration = time;
        _easeType = easeType;
        _delay = delay;
        _loop = loop;
        _elapsed = 0f;
        _isPlaying = true;

        SetValue(from);

        // Zero delay and zero duration finish inside Play, so the listener gets the start and end
        // values in the same call.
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

        float deltaTime = Time.deltaTime;
        if (_delay > 0f)
        {
            _delay -= deltaTime;
            if (_delay > 0f)
            {
                return;
            }

            // The part of the frame past the delay counts toward the tween: with 0.05 s of delay
            // left and a 0.2 s frame, 0.15 s is added.
            deltaTime = -_delay;
            _delay = 0f;
        }

        _elapsed += deltaTime;
        if (_duration <= 0f || _elapsed >= _duration)
        {
            if (_loop)
            {
                // Each lap reports the end value and then the start value in the same frame, and
                // any time past the end of the lap is dropped with the reset.
                SetValue(_to);
                _elapsed = 0f;
                SetValue(_from);
                return;
            }

            Complete();
            return;
        }

        SetValue(Easing.Ease(_easeType, _from, _to, _elapsed / _duration));
    }

    private void Complete()
    {
        _isPlaying = false;
        SetValue(_to);

        if (OnTweenComplete != null)
        {
            OnTweenComplete();
        }
    }

    private void SetValue(float value)
    {
        CurrentValue = value;

        if (OnValueChanged != null)
        {
            OnValueChanged(value);
        }
    }
}
