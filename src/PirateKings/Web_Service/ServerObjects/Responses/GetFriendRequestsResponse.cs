/*
 * Response adding a FriendRequest array to the inherited base fields.
 */
using PirateKings.Managers.Friends;

namespace PirateKings.Web_Service.ServerObjects.Responses
{
	public class GetFriendRequestsResponse : BaseServerResponse
	{
		public FriendRequest[] FriendRequests;
	}
}
