/*
 * Carries only the base player credentials and is declared in the global namespace.
 */
using Assets.Scripts.Web_Service.ServerObjects.Requests;
using UnityEngine;

public class GetFriendRequests : BasePlayerRequest
{
    public GetFriendRequests(string secretKey, string sessionToken, string businessToken)
        : base(secretKey, sessionToken, businessToken)
    {
    }
}
