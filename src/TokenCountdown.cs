using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily countdown of the slot machine: the time left until the next day's free token (the daily reset at
/// midnight UTC), shown in a text under the machine while visible.
/// </summary>
public class TokenCountdown : MonoBehaviour
{
    public GameObject CountdownRoot;
    public Text CountdownText;
    public float ShowDelay = 0.3f;

    private bool _isShown;

    /// <summary>Seconds left until the next daily reset.</summary>
    public float RemainingSeconds
    {
        get
        {
            DateTime now = DateTime.UtcNow;
            return (float)(now.Date.AddDays(1) - now).TotalSeconds;
        }
    }

    public IEnumerator Show()
    {
        yield return new WaitForSeconds(ShowDelay);

        _isShown = true;
        SetVisible(true);
        UpdateText();
    }

    public void Hide()
    {
        _isShown = false;
        SetVisible(false);
    }

    private void Update()
    {
        if (_isShown)
        {
            UpdateText();
        }
    }

    private void UpdateText()
    {
        if (CountdownText == null)
        {
            return;
        }

        TimeSpan remaining = TimeSpan.FromSeconds(Mathf.Ceil(RemainingSeconds));
        CountdownText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)remaining.TotalHours, remaining.Minutes, remaining.Seconds);
    }

    private void SetVisible(bool isVisible)
    {
        if (CountdownRoot != null)
        {
            CountdownRoot.SetActive(isVisible);
        }
    }
}
