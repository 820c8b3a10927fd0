/*
 * Popup payload holding a MyMatiesViewData, which is set once at construction.
 */
using PirateKings.Framework.Views.FriendsConnect;

namespace PirateKings.Framework.DataTypes
{
	public class RemoveFriendPopupData : PopupData
	{
		public RemoveFriendPopupData(MyMatiesViewData viewData)
		{
			this.ViewData = viewData;
		}

		public MyMatiesViewData ViewData
		{
			get; private set;
		}
	}
}
