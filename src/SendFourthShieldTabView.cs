/*
 * Controls a send-shield tab with a countdown bar that shrinks as time passes and a button that
 * disables itself when pressed. ResetFourthShield restores both the button and the bar. The
 * component removes itself in Awake when the login variables turn off either the fourth shield or
 * gifting.
 */
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SendFourthShieldTabView : BasePopupView
{
    private const int FULL_LOADING_BAR_WIDTH = 135;

    [SerializeField]
    private RectTransform _loadingBar;

    [SerializeField]
    private Button _button;

    [SerializeField]
    private GameObject _backgroundClickHandler;

    public event Action ButtonClicked;
    public event Action BackgroundClicked;

    protected override void Awake()
    {
        base.Awake();

        ClientABVariables variables = LoginResponseContainer.LoginResponse.Variables;
        if (!variables.fourth_shield_enabled || !variables.gifting_enabled)
        {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }

    public void SetBackgroundClickHandler(bool state)
    {
        _backgroundClickHandler.SetActive(state);
    }

    public void SetTimerPecentage(float percentage)
    {
        // A percentage of 0 gives the full width of 135, 0.25 gives 101.25 and 1 gives 0.
        // Mathf.Lerp clamps its factor, so values past 1 still give 0 and negative values give the
        // full width.
        float width = FULL_LOADING_BAR_WIDTH - Mathf.Lerp(0, FULL_LOADING_BAR_WIDTH, percentage);
        _loadingBar.sizeDelta = new Vector2(width, _loadingBar.sizeDelta.y);
    }

    public void ResetFourthShield()
    {
        SetButtonState(true);
        _loadingBar.sizeDelta = new Vector2(FULL_LOADING_BAR_WIDTH, _loadingBar.sizeDelta.y);
    }

    public void ButtonClickedHandler()
    {
        SetButtonState(false);
        ButtonClicked.SafeInvoke();
    }

    public void BackgroundClickedHandler()
    {
        BackgroundClicked.SafeInvoke();
    }

    public void SetButtonState(bool state)
    {
        _button.enabled = state;
    }
}
