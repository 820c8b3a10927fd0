/*
 * Request that names one island item type, given as a string, alongside the credentials kept by
 * the base class.
 */
using Assets.Scripts.Web_Service.ServerObjects;
using UnityEngine;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class IslandItemRequest : BasePlayerRequest
    {
        public string ItemType;

        public IslandItemRequest(string secretKey, string sessionToken, string businessToken, string itemType)
            : base(secretKey, sessionToken, businessToken)
        {
            ItemType = itemType;
        }
    }
}
