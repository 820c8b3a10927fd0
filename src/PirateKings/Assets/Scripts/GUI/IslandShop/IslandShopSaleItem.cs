namespace PirateKings.Assets.Scripts.GUI.IslandShop
{
    /// <summary>
    /// An island shop item on sale (GetIslandShopSaleItemsResponse.Items).
    /// </summary>
    /// <remarks>No caller in src reads a member.</remarks>
    public class IslandShopSaleItem
    {
    }
}
