/*
 * Shows and hides its object with an alpha fade on a CanvasGroup on the same object; without one,
 * only activation changes. FadeIn is an enumerator the caller must run. FadeOut starts its own
 * coroutine and keeps its handle, so FadeIn or Show can cancel it before it hides the object.
 */
using System;
using System.Collections;
using JellyTools.Extensions;
using UnityEngine;

/// <summary>
/// Fades a piece of GUI in and out through its CanvasGroup alpha (when it has one), showing or hiding its object.
/// </summary>
public class GUIFader : MonoBehaviour
{
    [SerializeField] private float _fadeTime = 0.2f;

    private CanvasGroup _canvasGroup;
    private Coroutine _fadeOut;

    public bool IsVisible { get; private set; }

    private void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    public IEnumerator FadeIn(Action onFadedIn = null)
    {
        // Stops a running fade-out so it cannot hide the object after this fade-in ends.
        if (_fadeOut != null)
        {
            StopCoroutine(_fadeOut);
            _fadeOut = null;
        }

        gameObject.SetActive(true);
        IsVisible = true;
        yield return Fade(0f, 1f);
        onFadedIn.SafeInvoke();
    }

    public void FadeOut(Action onFadedOut, bool deactivateWhenDone)
    {
        // Coroutines cannot start on an inactive object, so an inactive fader is hidden at once
        // and the callback runs synchronously.
        if (!gameObject.activeInHierarchy)
        {
            Hide(deactivateWhenDone);
            onFadedOut.SafeInvoke();
            return;
        }

        _fadeOut = StartCoroutine(FadeOutRoutine(onFadedOut, deactivateWhenDone));
    }

    public void Show()
    {
        if (_fadeOut != null)
        {
            StopCoroutine(_fadeOut);
            _fadeOut = null;
        }

        gameObject.SetActive(true);
        IsVisible = true;
        SetAlpha(1f);
    }

    public void Hide()
    {
        Hide(true);
    }

    /// <summary>
    /// With deactivate false, the object stays active but is transparent and reports IsVisible
    /// false.
    /// </summary>
    private void Hide(bool deactivate)
    {
        IsVisible = false;
        SetAlpha(0f);
        if (deactivate)
        {
            gameObject.SetActive(false);
        }
    }

    private IEnumerator FadeOutRoutine(Action onFadedOut, bool deactivateWhenDone)
    {
        yield return Fade(1f, 0f);
        _fadeOut = null;
        Hide(deactivateWhenDone);
        onFadedOut.SafeInvoke();
    }

    private IEnumerator Fade(float from, float to)
    {
        float time = 0f;
        SetAlpha(from);
        // Alpha follows elapsed time over _fadeTime. For 0.2 s at 0.05 s frames it steps through
        // about 0.25, 0.5 and 0.75. The final SetAlpha lands exactly on the target, and a zero
        // _fadeTime goes straight to it.
        while (time < _fadeTime)
        {
            time += Time.deltaTime;
            SetAlpha(Mathf.Lerp(from, to, time / _fadeTime));
            yield return null;
        }
        SetAlpha(to);
    }

    private void SetAlpha(float alpha)
    {
        // The component is fetched again here because Hide can run before Awake on an object that
        // has never been active.
        if (_canvasGroup == null)
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = alpha;
        }
    }
}
