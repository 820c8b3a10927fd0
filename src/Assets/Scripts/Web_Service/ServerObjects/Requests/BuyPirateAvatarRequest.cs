/*
 * Carries only the three player credentials kept by the base class and adds no fields of its own.
 */
using Assets.Scripts.Web_Service.ServerObjects;
using UnityEngine;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
	public class BuyPirateAvatarRequest : BasePlayerRequest
	{
        public BuyPirateAvatarRequest(string secretKey, string sessionToken, string businessToken)
			: base(secretKey, sessionToken, businessToken)
		{
		}
	}
}
