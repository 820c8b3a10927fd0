/*
 * Popup that announces a wheel bet multiplier; the unlock button and the close button both just
 * report a close.
 */
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    public class NewWheelBetMultiplierPopupView : BasePopupView
    {
        [SerializeField] private TextMeshProUGUI _multiplierText;

        public void SetMultiplier(int multiplier)
        {
            // e.g. 5 shows "x5".
            _multiplierText.text = $"x{multiplier}";
        }

        public void OnUnlockButtonClicked()
        {
            ReportCloseClicked();
        }
        
        public void OnCloseButtonClicked()
        {
            ReportCloseClicked();
        }
    }
}
