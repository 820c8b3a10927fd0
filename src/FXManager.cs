using UnityEngine;

/// <summary>
/// The game screen's reward effects: plays the wooden-chest reward animation of a claimed video bonus, and opens the
/// waiting chest when the player taps the background.
/// </summary>
public class FXManager : MonoBehaviour
{
    public ChestsTriggerController ChestsTriggerController;

    public void RewardRecivedHandler(ChestsTriggerController.ChestPrizeType prizeType)
    {
        ChestsTriggerController.gameObject.SetActive(true);
        ChestsTriggerController.RewardRecivedHandler(prizeType);
    }

    public void BackgroundClickedHandler()
    {
        ChestsTriggerController.TriggerOpenOnClick();
    }
}
