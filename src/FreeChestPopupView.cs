/*
 * Drives a reward popup whose prize text counts up from zero to the amount won, with a claim
 * button that stays disabled until the caller enables it. Start fetches the required ValueToTween
 * and hooks its value updates to UpdateAmountText, so the animated path of SetWinAmount only works
 * after Start has run. SetWinAmount stores the target and plays the tween from 0 to 1, and each
 * reported fraction is scaled by the stored amount. Clicks reach listeners through
 * ClaimButtonClicked.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ValueToTween))]
public class FreeChestPopupView : BasePopupView
{
    private const string YOU_WON_TEXT = "ActivateYouWon";
    private const int TWEEN_START_VALUE = 0;
    private const int TWEEN_END_VALUE = 1;
    private const int TWEEN_SPEED_VALUE = 1;

    [SerializeField]
    private Animator _textAnimator;

    [SerializeField]
    private TextMeshProUGUI _prizeAmount;

    [SerializeField]
    private TextMeshProUGUI _wonText;

    [SerializeField]
    private TextMeshProUGUI _buttonText;

    [SerializeField]
    private Button _claimButton;

    private ValueToTween _valueToTween;
    /// <summary>
    /// Target of the count-up. It is written only on the animated path of SetWinAmount and read on
    /// every tween update.
    /// </summary>
    private long _rewardAmount;

    public event Action ClaimButtonClicked;

    protected override void Start()
    {
        base.Start();

        _claimButton.interactable = false;
        _valueToTween = GetComponent<ValueToTween>();
        SubscribeToOnValueChanged();
    }

    private void SubscribeToOnValueChanged()
    {
        _valueToTween.OnValueChanged += UpdateAmountText;
    }

    public void Hide()
    {
        _prizeAmount.gameObject.SetActive(false);
        _wonText.gameObject.SetActive(false);
        _buttonText.gameObject.SetActive(false);
        _claimButton.gameObject.SetActive(false);
    }

    public void ClaimButtonClickedHandler()
    {
        ClaimButtonClicked.SafeInvoke();
    }

    /// <summary>
    /// A null amount leaves the text untouched. Without animation the amount is printed at once,
    /// raised to at least 1 and without group separators.
    /// </summary>
    public void SetWinAmount(long? amount, bool needToAnimate)
    {
        if (amount != null)
        {
            if (needToAnimate)
            {
                _rewardAmount = amount.Value;
                _valueToTween.Play(TWEEN_START_VALUE, TWEEN_END_VALUE, TWEEN_SPEED_VALUE);
            }
            else
            {
                _prizeAmount.text = string.Format("+{0}", Math.Max(1L, amount.Value));
            }
        }
    }

    private void UpdateAmountText(float currentPercentage)
    {
        // The cast truncates toward zero. At fraction 0.25 with a reward of 1000 this gives 250,
        // shown as +250. At fraction 0 the floor of 1 shows +1 rather than +0.
        long currentCounter = (long) (currentPercentage * _rewardAmount);
        _prizeAmount.text = string.Format("+{0}", Math.Max(1L, currentCounter).ToString("N0"));
    }

    public void EnableUiElements()
    {
        _claimButton.interactable = true;
    }

    public void ShowYouWonText()
    {
        _textAnimator.SetTrigger(YOU_WON_TEXT);
    }
}
