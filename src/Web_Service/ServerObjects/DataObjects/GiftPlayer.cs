/*
 * Holds a player id string and prints it under a header.
 */
namespace Web_Service.ServerObjects.DataObjects
{
	public class GiftPlayer
	{		
		public string PlayerId;

		public override string ToString()
		{
			return string.Format("GiftPlayer:\nPlayerId = {0}", PlayerId);
		}
	}
}
