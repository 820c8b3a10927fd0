/*
 * Fades a renderer's material alpha through a ValueToTween and pulses the object's scale along
 * GlowPulse while the component is enabled. SetHandleGlowVisibility starts a 0.3 s alpha tween
 * from the current alpha and re-enables the component. A fade-out also hooks OnTweenComplete,
 * which disables the component again so the pulse stops.
 */
using UnityEngine;

/// <summary>
/// NOTE: Name is misleading - this script should be renamed to GlowController or something like that.
/// </summary>
[RequireComponent (typeof(Renderer))]
[RequireComponent (typeof(ValueToTween))]
public class HandleGlow : MonoBehaviour
{
    public AnimationCurve GlowPulse;

    private ValueToTween _handleGlowValueTween;
    private Material _material;

    private float _pulseTime;
    private Color color;
    private Transform _transform;

    // ReSharper disable once InconsistentNaming
    private Material Material
    {
        get
        {
            if (_material == null)
            {
                // Renderer.material returns a per-renderer copy, so alpha changes affect only this
                // object; the copy is cached after first use.
                _material = GetComponent<Renderer>().material;
            }

            return _material;
        }
    }

    // ReSharper disable once InconsistentNaming
    private ValueToTween HandleGlowValueTween
    {
        get
        {
            if (_handleGlowValueTween == null)
            {
                _handleGlowValueTween = GetComponent<ValueToTween>();
            }

            return _handleGlowValueTween;
        }
    }

    void Awake()
    {
        _transform = transform;

        // Keeps the original RGB; only the alpha is rewritten on each tween step.
        color = Material.color;

        HandleGlowValueTween.OnValueChanged += OnHandleGlowValueChanged;
    }

    void Update()
    {
        _pulseTime += Time.deltaTime;
        _transform.localScale = Vector3.one * GlowPulse.Evaluate(_pulseTime);
    }

    private void OnHandleGlowValueChanged(float currentValue)
    {
        color.a = currentValue;
        Material.color = color;
    }

    public void SetHandleGlowVisibility(bool visible)
    {
        float currentVisibility = Material.color.a;

        // Returns early when already fully shown or hidden, so no tween starts and no extra
        // completion handler is added.
        if (visible == true && currentVisibility >= 1)
        {
            return;
        }

        if (visible == false && currentVisibility <= 0)
        {
            return;
        }

        enabled = true;

        if (visible == false)
        {
            HandleGlowValueTween.OnTweenComplete += OnTweenComplete;
        }

        HandleGlowValueTween.Play(currentVisibility, visible ? 1 : 0, 0.3f);
    }

    private void OnTweenComplete()
    {
        enabled = false;
        HandleGlowValueTween.OnTweenComplete -= OnTweenComplete;
    }
}
