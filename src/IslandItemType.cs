/// <summary>
/// The five items of an island; PlayerIsland walks them by value 0-4.
/// </summary>
public enum IslandItemType
{
    Animals = 0,
    Artifacts = 1,
    Building = 2,
    Nature = 3,
    Ships = 4
}
