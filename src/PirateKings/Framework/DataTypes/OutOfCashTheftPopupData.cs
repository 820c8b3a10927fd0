/*
 * Popup payload wrapping a NewsItem. The constructor assigns the popup background, the same value
 * the base default already sets.
 */
using PirateKings.GUI.Darkbackground;

namespace PirateKings.Framework.DataTypes
{
    public class OutOfCashTheftPopupData : PopupData
    {
        public NewsItem NewsItem { get; private set; }

        public OutOfCashTheftPopupData(NewsItem newsItem)
        {
            NewsItem = newsItem;
            RequestedBackground = StrangeUguiDarkBackgrounds.BackgroundType.PopupBackground;
        }
    }
}
