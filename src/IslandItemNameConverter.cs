/// <summary>
/// The name of an island item type as players read it (attack result popups).
/// </summary>
public static class IslandItemNameConverter
{
    public static string GetItemName(IslandItemType itemType)
    {
        switch (itemType)
        {
            case IslandItemType.Animals:
                return "Animal";
            case IslandItemType.Artifacts:
                return "Artifact";
            case IslandItemType.Building:
                return "Building";
            case IslandItemType.Nature:
                return "Nature";
            case IslandItemType.Ships:
                return "Ship";
            default:
                return itemType.ToString();
        }
    }
}
