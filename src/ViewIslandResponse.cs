/// <summary>
/// Response with rank points and a WantedIsland beside the inherited Island.
/// </summary>
public class ViewIslandResponse : BaseServerResponse
{
	public int         PlayerRankPoints;
	public PlayerIsland WantedIsland;
}
