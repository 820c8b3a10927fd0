namespace PirateKings.Managers.Friends
{
    using System;

    /// <summary>
    /// A friend ("matie") request the player received (GetFriendRequestsResponse.FriendRequests).
    /// </summary>
    public class FriendRequest
    {
        public SimplePlayer Friend;
        public DateTime CreatedDate;
        public bool IsNew;
    }
}
