/*
 * Holds a sale's remaining seconds and, while shown, runs a coroutine that lowers them by one each
 * second and redraws the text. Initialize sets the count and the format without starting or
 * stopping that coroutine.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// A sale's countdown (premium store, promo nav button): counts the remaining seconds down each second and shows
/// them as hh:mm:ss (raw), or with the days apart when it's more than a day.
/// </summary>
public class ShopTimer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _timerText;

    private Coroutine _countdown;
    private bool _raw;

    public int RemainingSeconds { get; private set; }

    public bool IsShown { get; private set; }

    public void Initialize(int remainingSeconds, bool raw = true)
    {
        // Negative input clamps to zero, so the text shows 00:00:00 and the countdown loop ends at
        // once.
        RemainingSeconds = Math.Max(0, remainingSeconds);
        _raw = raw;
        UpdateText();
    }

    public void Show()
    {
        IsShown = true;
        gameObject.SetActive(true);
        if (_countdown != null)
        {
            StopCoroutine(_countdown);
        }
        // Any running countdown is stopped first, so two coroutines never decrement the count
        // together.
        _countdown = StartCoroutine(Countdown());
    }

    public void Hide()
    {
        IsShown = false;
        if (_countdown != null)
        {
            StopCoroutine(_countdown);
            _countdown = null;
        }
        gameObject.SetActive(false);
    }

    private IEnumerator Countdown()
    {
        while (RemainingSeconds > 0)
        {
            yield return new WaitForSeconds(1f);
            RemainingSeconds--;
            UpdateText();
        }
        _countdown = null;
    }

    private void UpdateText()
    {
        if (_timerText == null)
        {
            return;
        }

        TimeSpan time = TimeSpan.FromSeconds(RemainingSeconds);
        // Example: 90061 seconds shows raw as 25:01:01 (whole total hours) and otherwise as 1d
        // 01:01:01.
        if (_raw || time.Days == 0)
        {
            _timerText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }
        else
        {
            _timerText.text = string.Format("{0}d {1:00}:{2:00}:{3:00}", time.Days, time.Hours, time.Minutes, time.Seconds);
        }
    }
}
