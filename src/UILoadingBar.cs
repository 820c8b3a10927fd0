/*
 * Drives a horizontal fill bar and its caption. Start records the fill's initial width as 100%,
 * hooks the ValueToTween callbacks to resize the fill, and empties the bar. UpdateProgress either
 * sets the width at once or tweens to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoadingBar : MonoBehaviour
{
    [SerializeField] private RectTransform _fill;
    [SerializeField] private Text _text;

    [SerializeField] private float _fullBarTweenTime = 5f;

    private ValueToTween _tween;
    private bool _isTweening;
    private float _originalFillWidth;
    private float _originalFillHeight;

    private void Start()
    {
        _tween = GetComponent<ValueToTween>();
        // The tween only produces numbers. These callbacks apply each value as the fill width and
        // clear the flag when the tween ends.
        _tween.OnValueChanged = currentvalue => UpdateFillWidth(currentvalue);
        _tween.OnTweenComplete = () => _isTweening = false;

        _originalFillWidth = _fill.sizeDelta.x;
        _originalFillHeight = _fill.sizeDelta.y;

        UpdateProgress(0, true);
    }

    public void UpdateText(string text)
    {
        _text.text = text.ToUpper();
    }

    public void UpdateProgress(float clampedValue, bool immediate = false)
    {
        // A new target interrupts any running tween, so the bar heads from its current width to
        // the latest value.
        if (_isTweening) {
            _tween.Stop();
        }
        _isTweening = true;

        clampedValue = Mathf.Clamp01(clampedValue);

        var fillValue = Mathf.Lerp(0, _originalFillWidth, clampedValue);

        if (immediate)
        {
            UpdateFillWidth(fillValue);
            return;
        }

        // Tween time scales with distance: with the default 5 s, moving from 40% to 70% takes 5 ×
        // 0.3 = 1.5 s.
        var fillWidthDelta = Mathf.Abs(clampedValue - (_fill.sizeDelta.x / _originalFillWidth));
        var tweenTime = _fullBarTweenTime * fillWidthDelta;

        _tween.Play(_fill.sizeDelta.x, fillValue, tweenTime);
    }

    private void UpdateFillWidth(float width)
    {
        _fill.sizeDelta = new Vector2(width, _originalFillHeight);
    }
}
