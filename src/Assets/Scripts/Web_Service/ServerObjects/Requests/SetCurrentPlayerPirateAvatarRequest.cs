/*
 * Request whose avatarId argument is stored in PirateAvatar, next to the credentials kept by the
 * base class.
 */
using Assets.Scripts.Web_Service.ServerObjects;
using UnityEngine;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
	public class SetCurrentPlayerPirateAvatarRequest : BasePlayerRequest
	{
		public string PirateAvatar;

        public SetCurrentPlayerPirateAvatarRequest(string secretKey, string sessionToken, string businessToken, string avatarId)
			: base(secretKey, sessionToken, businessToken)
		{
			this.PirateAvatar = avatarId;
		}
	}
}
