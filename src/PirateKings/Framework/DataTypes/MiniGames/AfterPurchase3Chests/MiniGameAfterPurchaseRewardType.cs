/*
 * Reward kinds of the after-purchase chests mini game; None is the zero value.
 */
namespace PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests
{
    public enum MiniGameAfterPurchaseRewardType
    {
        None,
        Cash,
        Spins,
        PowerUpSpinCap,
        PowerUpSpinRegeneration
    }
}
