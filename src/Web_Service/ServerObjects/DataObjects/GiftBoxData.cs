/*
 * Disables warning 1591 for this file; GiftBoxData holds four strings and prints each one on its
 * own line under a header.
 */
#pragma warning disable 1591 // Missing XML comment for publicly visible type or member

namespace Web_Service.ServerObjects.DataObjects
{
	public class GiftBoxData
	{
		public string Id;
		public string ImageURL;
		public string Title;
		public string Description;

		public override string ToString()
		{
			return string.Format("GiftBoxData:\nId = {0}\nImageURL = {1}\nTitle = {2}\nDescription = {3}", Id, ImageURL, Title, Description);
		}
	}
}
