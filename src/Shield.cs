using System.Collections;
using UnityEngine;

/// <summary>
/// The glass shield dome over an island: shown while its owner has shields, cracks and shatters when a cannon ball
/// hits it, fades in and out.
/// </summary>
public class Shield : MonoBehaviour
{
    public ParticleSystem GlassShatters;
    public GameObject Cracks;
    [SerializeField] private Renderer _domeRenderer;
    [SerializeField] private float _fadeTime = 0.5f;
    [SerializeField] private Animator _animator;

    public bool IsShown { get; private set; }

    public void ShowShield()
    {
        IsShown = true;
        gameObject.SetActive(true);
        SetAlpha(1f);
    }

    public void HideShield()
    {
        IsShown = false;
        if (Cracks != null) Cracks.SetActive(false);
        gameObject.SetActive(false);
    }

    public IEnumerator FadeShield(bool fadeIn)
    {
        return FadeShield(fadeIn, _fadeTime);
    }

    public IEnumerator FadeShield(bool fadeIn, float fadeTime)
    {
        gameObject.SetActive(true);
        float elapsed = 0f;
        while (elapsed < fadeTime)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / fadeTime);
            SetAlpha(fadeIn ? t : 1f - t);
            yield return null;
        }

        SetAlpha(fadeIn ? 1f : 0f);
        IsShown = fadeIn;
        if (!fadeIn)
        {
            HideShield();
        }
    }

    // The player got a shield from the wooden chest: the dome pops up
    public void OnRecivedFromWoodenChest()
    {
        ShowShield();
        if (_animator != null)
        {
            _animator.SetTrigger("Received");
        }
    }

    private void SetAlpha(float alpha)
    {
        if (_domeRenderer == null) return;
        Color color = _domeRenderer.material.color;
        color.a = alpha;
        _domeRenderer.material.color = color;
    }
}
