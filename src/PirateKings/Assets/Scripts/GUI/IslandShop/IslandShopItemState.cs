/*
 * Four shop item states; Owned is the zero default and Damaged is the last.
 */
namespace PirateKings.Assets.Scripts.GUI.IslandShop
{
    public enum IslandShopItemState
    {
        Owned,
        Current,
        Locked,
        Damaged
    }
}
