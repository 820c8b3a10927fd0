/*
 * Response with SimplePlayer friends, a timestamp and a status from the nested StatusType enum.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class GetFriendsResponse : BaseServerResponse
	{
		public enum StatusType { Error, OK, Up2Date, InTransaction }

	    public SimplePlayer[]		Friends;
		public long				    LastTimeStamp;
		public StatusType			Status;
	}
}
