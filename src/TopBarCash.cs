/*
 * UpdateCash cancels any running count, may play the cash sound, then either writes the amount at
 * once or starts CountTo, which steps the shown amount from the displayed value to the target over
 * _countTime seconds; DisplayedCash holds the last amount written.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's cash in the top bar (an ex2D sprite font): set at once or counted up/down to the new amount.
/// </summary>
[RequireComponent(typeof(exSpriteFont))]
public class TopBarCash : MonoBehaviour
{
    [SerializeField] private float _countTime = 0.5f;

    private exSpriteFont _text;
    private Coroutine _countCoroutine;

    public long DisplayedCash { get; private set; }

    private void Awake()
    {
        _text = GetComponent<exSpriteFont>();
    }

    public void UpdateCash(long cash, bool animate, bool playSound)
    {
        if (_countCoroutine != null)
        {
            StopCoroutine(_countCoroutine);
            _countCoroutine = null;
        }

        if (playSound && AudioManager.Instance != null)
        {
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.DailyCashFlow);
        }

        // A coroutine can't be started on an inactive object, so the amount is written at once
        // then.
        if (!animate || !gameObject.activeInHierarchy)
        {
            SetCash(cash);
            return;
        }

        _countCoroutine = StartCoroutine(CountTo(cash));
    }

    private IEnumerator CountTo(long cash)
    {
        long from = DisplayedCash;
        float time = 0f;
        while (time < _countTime)
        {
            time += Time.deltaTime;
            // The difference is scaled by the elapsed share and truncated: from 100 to 600, at
            // half the time, the text shows 350.
            SetCash(from + (long)((cash - from) * Mathf.Clamp01(time / _countTime)));
            yield return null;
        }
        SetCash(cash);
        _countCoroutine = null;
    }

    private void SetCash(long cash)
    {
        DisplayedCash = cash;
        if (_text == null)
        {
            _text = GetComponent<exSpriteFont>();
        }
        _text.text = cash.ToString("N0");
    }
}
