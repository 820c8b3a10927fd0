/*
 * Fills the claim screen's labels for the one reward the player won, with a formatting helper
 * chosen by reward type. Cash and spins write only the prize amount label, while power-ups also
 * fill the sub-header and clear the duration label.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using PirateKings.Assets.Scripts.Framework.Helpers.CashDisplay;
using PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using TMPro;
using UnityEngine;

public class MGAPChestClaimScreen : MonoBehaviour
{
    private const string CASH_FORMAT_STRING = "{0:n0}";

    [SerializeField] private TextMeshProUGUI _subHeaderLabel;
    [SerializeField] private TextMeshProUGUI _prizeAmountLabel;
    [SerializeField] private TextMeshProUGUI _durationLabel;

    public void UpdateView(MiniGameAfterPurchaseChestReward rewardData)
    {
        // Reward types outside these four cases leave every label as it was.
        switch (rewardData.GetRewardType())
        {
            case MiniGameAfterPurchaseRewardType.Cash:
                SetCashRewardLabel(rewardData.Valuable.Amount);
                break;
            case MiniGameAfterPurchaseRewardType.Spins:
                SetSpinsRewardLabel(rewardData.Valuable.Amount);
                break;
            case MiniGameAfterPurchaseRewardType.PowerUpSpinCap:
                SetPowerupLabels(rewardData.SpinCapPowerup);
                break;
            case MiniGameAfterPurchaseRewardType.PowerUpSpinRegeneration:
                SetPowerupLabels(rewardData.SpinRegenerationPowerup);
                break;
        }
    }

    private void SetPowerupLabels(PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.TimedPowerup powerupData)
    {
        _subHeaderLabel.text = powerupData.Name;
        _prizeAmountLabel.text = powerupData.Description;
        _durationLabel.text = string.Empty;
    }

    private void SetCashRewardLabel(long amount)
    {
        // ToString("N0") adds group separators and no decimals, so 1234567 shows as "1,234,567"
        // under an en-US culture; the outer format gets that string and passes it through as is.
        _prizeAmountLabel.text = string.Format(CASH_FORMAT_STRING, amount.ToString("N0"));
    }

    private void SetSpinsRewardLabel(long amount)
    {
        // Amounts of 1 or less take the singular, so 1 gives "1 spin" and 3 gives "3 spins".
        string amountText = amount > 1 ? "spins" : "spin";
        _prizeAmountLabel.text = string.Format("{0} {1}", amount, amountText);
    }
}
