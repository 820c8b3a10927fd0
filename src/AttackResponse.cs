/// <summary>
/// Response with gold gained, its multiplier and multiplied total, the result and the victim
/// island.
/// </summary>
public class AttackResponse : BaseServerResponse
{
	public long			GoldGained;
	public AttackResult	Result;
	public PlayerIsland	UpdatedVictimIsland;
	public string		PublicID;
	public int			Multiplier;
	public long			GoldGainedMultiplied;
}
