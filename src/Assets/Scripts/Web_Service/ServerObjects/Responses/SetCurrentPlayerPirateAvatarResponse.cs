/*
 * Response whose only added field is the PirateAvatar string.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class SetCurrentPlayerPirateAvatarResponse : BaseServerResponse
	{
		public string PirateAvatar;
		
	}
}
