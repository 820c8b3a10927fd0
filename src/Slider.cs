using System;
using UnityEngine;

/// <summary>
/// A slider of the legacy GUI (the sound and music volume sliders of the settings): a handle moved between two
/// local positions; reports its percent (0..1) whenever it changes.
/// </summary>
public class Slider : MonoBehaviour
{
    public Transform Handle;
    public Vector3 MinHandlePosition;
    public Vector3 MaxHandlePosition;

    public event Action<float> OnSliderPercentChange;

    private float _percent;

    public float Percent
    {
        get { return _percent; }
    }

    public void SetPercent(float percent)
    {
        _percent = Mathf.Clamp01(percent);

        if (Handle != null)
        {
            Handle.localPosition = Vector3.Lerp(MinHandlePosition, MaxHandlePosition, _percent);
        }

        if (OnSliderPercentChange != null)
        {
            OnSliderPercentChange(_percent);
        }
    }
}
