/*
 * Explicit values with None at zero, so an unset field reads as None.
 */
namespace PirateKings.Framework.DataTypes.MiniGames
{
    public enum MiniGameNameType
    {
        None = 0,
        PickUntilFail = 1,
        GiftAfterPurchase3Chests = 2,
    }
}
