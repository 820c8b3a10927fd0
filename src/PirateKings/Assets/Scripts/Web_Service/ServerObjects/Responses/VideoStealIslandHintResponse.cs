/*
 * Response with a remaining hint cap count, a nested StealIslandHintResponse and an ad provider
 * string.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class VideoStealIslandHintResponse : BaseServerResponse
	{
		public int                      RemainingStealHintRVCap;
		public StealIslandHintResponse  StealHint;
		public string                   AdProvider;
	}
}
