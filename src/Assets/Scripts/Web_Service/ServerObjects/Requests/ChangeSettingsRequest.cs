/*
 * Settings-change request that adds a flag and an avatar, both strings, to the base player
 * credentials; the constructor copies both unchanged.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class ChangeSettingsRequest : BasePlayerRequest
    {
        public string NewFlag;
        public string NewAvatar;

        public ChangeSettingsRequest(string secretKey, string sessionToken, string businessToken, string newFlag, string newAvatar)
            : base(secretKey, sessionToken, businessToken)
        {
            NewFlag = newFlag;
            NewAvatar = newAvatar;
        }
    }
}
