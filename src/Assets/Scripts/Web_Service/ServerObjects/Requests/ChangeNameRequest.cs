/*
 * Name-change request that adds a new name and a new avatar to the base player credentials; the
 * constructor copies both unchanged.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class ChangeNameRequest : BasePlayerRequest
    {
        public string NewName;
        public string NewAvatar;

        public ChangeNameRequest(string secretKey, string sessionToken, string businessToken, string newName, string newAvatar)
            : base(secretKey, sessionToken, businessToken)
        {
            NewName = newName;
            NewAvatar = newAvatar;
        }
    }
}
