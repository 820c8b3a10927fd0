/*
 * Share-link request with a link type. ShareLinkType has a single member, FriendInvite = 1, so an
 * unset zero value names no member.
 */
using UnityEngine;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class GetPlayerShareLinkRequest : BasePlayerRequest
    {
        public enum ShareLinkType
        {
            FriendInvite = 1
        }

        public ShareLinkType LinkType;

        public GetPlayerShareLinkRequest(string secretKey, string sessionToken, string businessToken, ShareLinkType linkType)
            : base(secretKey, sessionToken, businessToken)
        {
            this.LinkType = linkType;
        }
    }
}
