/*
 * Response adding one ShareUrl string to the BaseServerResponse fields.
 */
using Assets.Scripts.Web_Service.ServerObjects;

namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class GetPlayerShareLinkResponse : BaseServerResponse
	{		
		public string ShareUrl;
	}
}
