using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A countdown shown in a text: counts the remaining seconds down frame by frame and shows them as h:mm:ss
/// (or mm:ss under an hour). Runs while the component is enabled; raises End when it reaches zero.
/// </summary>
public class StopWatch : MonoBehaviour
{
    public Text TimerText;

    public event Action End;

    private float _remainingSeconds;
    private bool _isRunning;

    public float RemainingSeconds
    {
        get { return _remainingSeconds; }
    }

    public void SetRemainingSeconds(int remainingSeconds)
    {
        _remainingSeconds = Mathf.Max(0, remainingSeconds);
        _isRunning = _remainingSeconds > 0f;
        ShowTime();
    }

    protected virtual void Update()
    {
        if (!_isRunning)
        {
            return;
        }

        _remainingSeconds -= Time.deltaTime;
        if (_remainingSeconds <= 0f)
        {
            _remainingSeconds = 0f;
            _isRunning = false;
            ShowTime();

            if (End != null)
            {
                End();
            }

            return;
        }

        ShowTime();
    }

    protected void StopCounting()
    {
        _isRunning = false;
    }

    protected virtual string FormatTime(TimeSpan time)
    {
        if (time.TotalHours >= 1)
        {
            return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }

        return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
    }

    private void ShowTime()
    {
        if (TimerText != null)
        {
            TimerText.text = FormatTime(TimeSpan.FromSeconds(Mathf.Ceil(_remainingSeconds)));
        }
    }
}
