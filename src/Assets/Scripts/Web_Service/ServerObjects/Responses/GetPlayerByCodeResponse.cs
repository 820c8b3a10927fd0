/*
 * Response holding a single SimplePlayer in InvitedPlayer beside the base fields.
 */
using Assets.Scripts.Web_Service.ServerObjects;

namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class GetPlayerByCodeResponse : BaseServerResponse
	{		
		public SimplePlayer InvitedPlayer;
	}
}
