/*
 * Init fixes the start, the end and the direction, Run starts the count and reports the start
 * value at once, and each Update moves the value by the frame's time until it meets the end, where
 * one last report and then OnTimerDone follow. Stop only pauses, and a later Run resumes from the
 * current value.
 */
using System;
using UnityEngine;

/// <summary>
/// Counts time from a start value to an end value (down or up) once it runs, reporting the time every second
/// and once when it reaches the end.
/// </summary>
public class TimeCounter : MonoBehaviour
{
    private const float TICK_SECONDS = 1f;

    public event Action<TimeSpan> OnTimerTick;
    public event Action OnTimerDone;

    private float _currentSeconds;
    private float _endSeconds;
    private float _tickTimer;
    private bool _isRunning;
    private bool _countsDown;

    public void Init(float startSeconds, float endSeconds)
    {
        _currentSeconds = startSeconds;
        _endSeconds = endSeconds;
        // Equal values count up, so the first Update ends the count at once, since the current
        // value already meets the end.
        _countsDown = endSeconds < startSeconds;
        _tickTimer = 0f;
        _isRunning = false;
    }

    public void Run()
    {
        _isRunning = true;
        Tick();
    }

    public void Stop()
    {
        _isRunning = false;
    }

    private void Update()
    {
        if (!_isRunning)
        {
            return;
        }

        float delta = Time.deltaTime;
        _currentSeconds += _countsDown ? -delta : delta;
        _tickTimer += delta;

        bool reachedEnd = _countsDown ? _currentSeconds <= _endSeconds : _currentSeconds >= _endSeconds;
        if (reachedEnd)
        {
            _currentSeconds = _endSeconds;
            _isRunning = false;
            Tick();

            if (OnTimerDone != null)
            {
                OnTimerDone();
            }

            return;
        }

        if (_tickTimer >= TICK_SECONDS)
        {
            // Subtracting instead of zeroing keeps the leftover, so ticks stay one second apart on
            // average.
            _tickTimer -= TICK_SECONDS;
            Tick();
        }
    }

    private void Tick()
    {
        if (OnTimerTick != null)
        {
            OnTimerTick(TimeSpan.FromSeconds(Mathf.Max(0f, Mathf.Round(_currentSeconds))));
        }
    }
}
