using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Services
{
    /// <summary>
    /// The effects of the steal screen: the stolen cash counting up over the dug spot and the multiplied-steal badge.
    /// </summary>
    public class StealFxManager : MonoBehaviour
    {
        [SerializeField] private StealText _stolenAmountText;
        [SerializeField] private GameObject _multiplierBadge;
        [SerializeField] private TMPro.TextMeshProUGUI _multiplierText;

        public void PlayStolenAmountEffect(long stolenAmount)
        {
            if (_stolenAmountText != null)
            {
                _stolenAmountText.gameObject.SetActive(true);
                _stolenAmountText.UpdateText(stolenAmount.ToString("N0"));
            }
        }

        public void PlayMultipliedStealEffect(int multiplier)
        {
            if (_multiplierBadge != null)
            {
                _multiplierBadge.SetActive(multiplier > 1);
            }

            if (_multiplierText != null)
            {
                _multiplierText.text = string.Format("x{0}", multiplier);
            }
        }
    }
}
