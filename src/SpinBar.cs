/*
 * Draws the spins bar from a spin count: the text as spins/capacity, a "+amount" label and a fill
 * scaled along x. Initialize takes the base capacity, the spins per period and the period length
 * from the login's variables, and powerup calls then change the capacity or the per-period amount.
 * Methods that change the amount redraw with the last shown spin count, while capacity changes
 * show only at the next redraw. A speed multiplier scales the waits of the no-more-spins and exit
 * effects.
 */
using System;
using System.Collections;
using JellyTools;
using TMPro;
using UnityEngine;

/// <summary>
/// The spins bar under the wheel: shows the spins the player has against the bar's capacity, and how many spins
/// come back every period (NextSpinSeconds). Powerups raise the capacity (spins cap) and the spins that come back
/// (spin regeneration).
/// </summary>
public class SpinBar : JellySingleton<SpinBar, SpinBar>
{
    #region Constants

    private const int DEFAULT_MAX_SPINS = 50;
    private const int DEFAULT_SPINS_PER_PERIOD = 5;
    private const float NO_MORE_SPINS_EFFECT_SECONDS = 1f;
    private const float EXIT_EFFECT_SECONDS = 0.5f;

    #endregion

    #region Serialized

    public TextMeshProUGUI SpinsText;
    public TextMeshProUGUI MoreInText;
    [SerializeField] private Transform _fill;
    [SerializeField] private Renderer _barRenderer;
    [SerializeField] private Texture _regularTexture;
    [SerializeField] private Texture _spinsCapTexture;
    [SerializeField] private Animator _animator;

    #endregion

    #region Members

    /// <summary>
    /// These defaults are used until Initialize replaces them with the login's values.
    /// </summary>
    private int _baseMaxSpins = DEFAULT_MAX_SPINS;
    private int _powerupCapacity;
    private int _baseSpinsPerPeriod = DEFAULT_SPINS_PER_PERIOD;
    private int _extraSpins;
    private float _timeToPlay = 1f;
    private float _oldTimeToPlay = 1f;
    /// <summary>
    /// The last count drawn, kept so AddExtraSpinsAmount and ResetExtraSpins can redraw without
    /// being given a new count.
    /// </summary>
    private int _shownSpins;

    #endregion

    #region Properties

    public int MaxSpins
    {
        // A positive powerup capacity replaces the base capacity rather than adding to it; zero,
        // the reset value, falls back to the base.
        get { return _powerupCapacity > 0 ? _powerupCapacity : _baseMaxSpins; }
    }

    public int ExtraSpinsAmount
    {
        // Example: 5 spins per period with AddExtraSpinsAmount(3) shows +8; extras accumulate over
        // calls until ResetExtraSpins.
        get { return _baseSpinsPerPeriod + _extraSpins; }
    }

    public int NextSpinSeconds { get; private set; }

    public bool IsSpinsCapTextureOn { get; private set; }

    #endregion

    #region Public

    public void Initialize(LoginResponse loginResponse)
    {
        _baseMaxSpins = loginResponse.Variables.max_spins;
        _baseSpinsPerPeriod = loginResponse.Variables.spin_tick_amount;
        NextSpinSeconds = loginResponse.Variables.spin_tick_duration_seconds;

        // A login without player state draws the bar empty.
        int spins = loginResponse.PlayerState != null ? loginResponse.PlayerState.Spins : 0;
        UpdateSpinsBarVisual(spins, false);
        Debugger.Log(string.Format("SpinBar initialized: max {0}, +{1} every {2}s", MaxSpins, ExtraSpinsAmount, NextSpinSeconds));
    }

    public void UpdateSpinsBarVisual(int spins)
    {
        UpdateSpinsBarVisual(spins, false);
    }

    public void UpdateSpinsBarVisual(int spins, bool animate)
    {
        _shownSpins = spins;

        if (SpinsText != null)
        {
            SpinsText.text = string.Format("{0}/{1}", spins, MaxSpins);
        }
        Debugger.Log(string.Format("SpinBar: {0}/{1} spins", spins, MaxSpins));

        if (MoreInText != null)
        {
            MoreInText.text = string.Format("+{0}", ExtraSpinsAmount);
        }

        if (_fill != null)
        {
            // Example: 30 of 50 spins scales the fill to 0.6. Counts above capacity clamp to a
            // full bar, and zero capacity gives an empty bar instead of dividing by zero.
            float fill = MaxSpins > 0 ? Mathf.Clamp01((float)spins / MaxSpins) : 0f;
            Vector3 scale = _fill.localScale;
            _fill.localScale = new Vector3(fill, scale.y, scale.z);
        }
    }

    public IEnumerator PlayNoMoreSpinsEffect()
    {
        if (_animator != null)
        {
            _animator.SetTrigger("NoMoreSpins");
        }

        yield return new WaitForSeconds(NO_MORE_SPINS_EFFECT_SECONDS * _timeToPlay);
    }

    public void AddExtraSpinsAmount(int spinsToAdd)
    {
        _extraSpins += spinsToAdd;
        UpdateSpinsBarVisual(_shownSpins, false);
    }

    public void ResetExtraSpins()
    {
        _extraSpins = 0;
        UpdateSpinsBarVisual(_shownSpins, false);
    }

    public void SetPowerupCapacity(int capacity)
    {
        // Does not redraw; the new capacity appears at the next UpdateSpinsBarVisual.
        _powerupCapacity = capacity;
    }

    public void ResetPowerupCapacity()
    {
        _powerupCapacity = 0;
    }

    public void SwitchToSpinsCapTexture()
    {
        IsSpinsCapTextureOn = true;
        SetBarTexture(_spinsCapTexture);
    }

    public void SwitchToRegularTexture()
    {
        IsSpinsCapTextureOn = false;
        SetBarTexture(_regularTexture);
    }

    // Speeds the bar's animations up or down: speed / movementSpeed of the normal duration
    public void SetNewTimeToPlay(float speed, float movementSpeed)
    {
        // Only one previous value is kept, so after two calls in a row ReturnOldTimeToPlay cannot
        // get back to the value before the first call.
        _oldTimeToPlay = _timeToPlay;
        // Example: speed 2 and movementSpeed 1 give 0.5, halving the effect waits; a speed of zero
        // or less resets the multiplier to 1.
        _timeToPlay = speed > 0f ? movementSpeed / speed : 1f;
    }

    public void ReturnOldTimeToPlay()
    {
        _timeToPlay = _oldTimeToPlay;
    }

    public void PlaySpinBarExitEffect(Action onExited)
    {
        StartCoroutine(PlayExitEffect(onExited));
    }

    #endregion

    #region Private

    private IEnumerator PlayExitEffect(Action onExited)
    {
        if (_animator != null)
        {
            _animator.SetTrigger("Exit");
        }

        yield return new WaitForSeconds(EXIT_EFFECT_SECONDS * _timeToPlay);

        if (onExited != null)
        {
            onExited();
        }
    }

    private void SetBarTexture(Texture texture)
    {
        // A missing texture leaves the current one in place, though IsSpinsCapTextureOn has
        // already changed.
        if (_barRenderer != null && texture != null)
        {
            _barRenderer.material.mainTexture = texture;
        }
    }

    #endregion
}
