using Web_Service.ServerObjects.DataObjects;

/// <summary>
/// The server's answer to a wheel spin: the segment the wheel stops on (Result), the player the wheel's attack (or steal) falls on, with his island, the
/// players the player may take revenge on, and the pick-until-fail mini-game the spin may start or tease.
/// </summary>
public class SpinWheelResponse : BaseServerResponse
{
	public int									Result;
	public SimplePlayer							RandomAttackTarget;
	public PlayerIsland							RandomAttackIsland;
	public SimplePlayer[]						RevengeList;
	public MiniGamePickUntilFailServerData		MgpufData;
}
