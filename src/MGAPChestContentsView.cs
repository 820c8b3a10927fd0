/*
 * Shows what one chest holds by hiding all four reward containers and clearing the info text, then
 * turning on the container that matches the reward type and writing its label. Cash goes through
 * the CashDisplayer, while spins and power-up names go to the info text, and either target may be
 * left unassigned.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using PirateKings.Assets.Scripts.Framework.Helpers.CashDisplay;
using PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using TMPro;
using UnityEngine;

public class MGAPChestContentsView : MonoBehaviour
{
    [SerializeField] private GameObject _cashContainer;
    [SerializeField] private GameObject _spinsContainer;
    [SerializeField] private GameObject _spinCapPUContainer;
    [SerializeField] private GameObject _spinRegenerationPUContainer;
    [SerializeField] private TextMeshProUGUI _rewardInfo;
    [SerializeField] private CashDisplayer _cashDisplayHelper;

    public void SetContents(MiniGameAfterPurchaseChestReward rewardData)
    {
        // Resetting first means a reused view never keeps the last reward's container or text
        // visible; for cash the info text stays empty.
        DisableAllContents();

        switch (rewardData.GetRewardType())
        {
            case MiniGameAfterPurchaseRewardType.Cash:
                _cashContainer.SetActive(true);
                SetCashRewardLabel(rewardData.Valuable.Amount);
                break;
            case MiniGameAfterPurchaseRewardType.Spins:
                _spinsContainer.SetActive(true);
                SetSpinsRewardLabel(rewardData.Valuable.Amount);
                break;
            case MiniGameAfterPurchaseRewardType.PowerUpSpinCap:
                _spinCapPUContainer.SetActive(true);
                SetPowerupRewardLabel(rewardData.SpinCapPowerup.Name);
                break;
            case MiniGameAfterPurchaseRewardType.PowerUpSpinRegeneration:
                _spinRegenerationPUContainer.SetActive(true);
                SetPowerupRewardLabel(rewardData.SpinRegenerationPowerup.Name);
                break;
        }
    }

    private void DisableAllContents()
    {
        _cashContainer.SetActive(false);
        _spinsContainer.SetActive(false);
        _spinCapPUContainer.SetActive(false);
        _spinRegenerationPUContainer.SetActive(false);
        SetPowerupRewardLabel(string.Empty);
    }

    private void SetPowerupRewardLabel(string infoText)
    {
        // With no info label assigned, every text update quietly does nothing instead of failing.
        if (_rewardInfo == null) return;
        _rewardInfo.text = infoText;
    }

    private void SetCashRewardLabel(long amount)
    {
        if (_cashDisplayHelper == null) return;
        // The format type is set before each display, so the helper uses it whatever was set on it
        // earlier.
        _cashDisplayHelper.CashFormatType = CashFormatType.OneDigitAfterDecimalPoint;
        _cashDisplayHelper.DisplayCash(amount);
    }

    private void SetSpinsRewardLabel(long amount)
    {
        if (_rewardInfo == null) return;
        var amountText = amount > 1 ? "spins" : "spin";
        // Uses the same singular rule as the claim screen, with a space after the word, e.g. "5
        // spins ".
        _rewardInfo.text = string.Format("{0} {1} ", amount, amountText);
    }
}
