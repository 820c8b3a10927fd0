/*
 * Plain island index holder, not a BaseServerResponse, nested by VideoStealIslandHintResponse.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class StealIslandHintResponse
	{
		public int         IslandIndex;
	}
}
