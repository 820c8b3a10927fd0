/*
 * Wires its two buttons in Awake to raise increase and decrease events, and shows a bet's
 * multiplier, its spins cost and which of the two buttons can be pressed.
 */
using System;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The bet controls beside the spin button: raise and lower the bet, and the current bet and its spins cost.
    /// </summary>
    public class PirateKingsSpinBetControlsView : View
    {
        [SerializeField] private Button _increaseButton;
        [SerializeField] private Button _decreaseButton;
        [SerializeField] private TextMeshProUGUI _betText;
        [SerializeField] private TextMeshProUGUI _spinsCostText;

        public event Action IncreaseBetClicked;
        public event Action DecreaseBetClicked;

        protected override void Awake()
        {
            base.Awake();
            // The buttons are hooked up in code, so a button whose inspector OnClick also points
            // at these public handlers raises the event twice per click.
            if (_increaseButton != null) _increaseButton.onClick.AddListener(OnIncreaseClicked);
            if (_decreaseButton != null) _decreaseButton.onClick.AddListener(OnDecreaseClicked);
        }

        /// <summary>
        /// The order is canDecrease, then canIncrease, matching the caller's first-bet and last-bet
        /// checks.
        /// </summary>
        public void SetBet(int multiplier, int spinsCost, bool canDecrease, bool canIncrease)
        {
            // A multiplier of 3 shows as "x3".
            if (_betText != null) _betText.text = string.Format("x{0}", multiplier);
            if (_spinsCostText != null) _spinsCostText.text = spinsCost.ToString();
            if (_increaseButton != null) _increaseButton.interactable = canIncrease;
            if (_decreaseButton != null) _decreaseButton.interactable = canDecrease;
        }

        // Button handlers
        public void OnIncreaseClicked()
        {
            if (IncreaseBetClicked != null) IncreaseBetClicked();
        }

        public void OnDecreaseClicked()
        {
            if (DecreaseBetClicked != null) DecreaseBetClicked();
        }
    }
}
