using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.GUI.Popups
{
    /// <summary>
    /// The island's gold claim bar: the gold mined so far against the island's capacity, the daily rate,
    /// a claim button that is on once there is gold, and the faster-miners powerup mark.
    /// </summary>
    public class ClaimProgressBarView : View
    {
        [SerializeField] private TextMeshProUGUI _currentGoldAmount;
        [SerializeField] private TextMeshProUGUI _goldCapacity;
        [SerializeField] private TextMeshProUGUI _goldRate;
        [SerializeField] private Image _progressFill;
        [SerializeField] private Button _claimButton;
        [SerializeField] private GameObject _fasterMinersEffect;

        public void SetCurrentGoldAmount(string goldAmount)
        {
            _currentGoldAmount.text = goldAmount;
        }

        public void SetGoldCapacity(string goldCapacity)
        {
            _goldCapacity.text = goldCapacity;
        }

        public void SetGoldRate(string goldRate)
        {
            _goldRate.text = goldRate;
        }

        public void SetGoldProgressPercentage(float percentage)
        {
            _progressFill.transform.localScale = new Vector3(percentage, 1f, 1f);
        }

        public void UpdateClaimButtonState(float percentage)
        {
            _claimButton.interactable = percentage > 0f;
        }

        public void SetFasterMinersEffect(bool isOn)
        {
            _fasterMinersEffect.SetActive(isOn);
        }
    }
}
