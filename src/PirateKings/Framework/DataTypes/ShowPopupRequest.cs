/*
 * Pairs a popup name with the data to show in it; both are fixed at construction.
 */
namespace PirateKings.Framework.DataTypes
{
	public class ShowPopupRequest
	{
		public ShowPopupRequest(PopupNamesType popupName, PopupData popupData)
		{
			this.PopupName = popupName;
			this.PopupData = popupData;
		}

		public PopupNamesType PopupName
		{
			get;
			private set;
		}

		public PopupData PopupData
		{
			get;
			private set;
		}
	}
}
