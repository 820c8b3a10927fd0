/*
 * Carries only the base player credentials; the constructor passes them through and adds nothing.
 */
using Assets.Scripts.Web_Service.ServerObjects;
using UnityEngine;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
	public class GetAvailablePirateAvatarsListRequest : BasePlayerRequest
	{
        public GetAvailablePirateAvatarsListRequest(string secretKey, string sessionToken, string businessToken)
			: base(secretKey, sessionToken, businessToken)
		{
		}
	}
}
