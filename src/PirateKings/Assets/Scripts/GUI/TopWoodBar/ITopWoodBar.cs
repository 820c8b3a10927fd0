/*
 * Top bar panel. Show takes a content type plus an optional trigger and optional data. Close
 * returns an IEnumerator that the caller iterates, for example as a Unity coroutine. ViewState and
 * ViewStateChanged expose the panel's four view states.
 */
using System;
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar
{
	public interface ITopWoodBar
	{
		event Action<int> WoodbarButtonClicked;
		event Action RibbonButtonClicked;
        event Action<TopWoodBarViewState> ViewStateChanged;

        TopWoodBarViewState ViewState { get; }
        bool ShoudShowNoFriends { get; }
        bool IsOpen { get; }
        ShopTimer ShopTimer { get; }
        TopWoodBarContentType LastContentType { get; }

        void Show(TopWoodBarContentType contentType, string showTrigger = "", object data = null);
	    System.Collections.IEnumerator Close(string closeTrigger = "");
		void SetRibbonState(TopWoodBarRibbonState state);
		void SetAllToggleButtonsOff();
		void SetToggleButton(int buttonIndex, bool isOn);
    }
}
