/*
 * Invite request whose inviteeSecretKey argument is stored in PlayerId beside the base player
 * credentials.
 */
using Assets.Scripts.Web_Service.ServerObjects.Requests;

namespace Web_Service.ServerObjects.Requests
{
    public class SendFriendInviteRequest : BasePlayerRequest
    {
        public string PlayerId;
        
        public SendFriendInviteRequest(string secretKey, string sessionToken, string businessToken, string inviteeSecretKey)
            : base(secretKey, sessionToken, businessToken)
        {
            this.PlayerId = inviteeSecretKey;
        }
    }
}
