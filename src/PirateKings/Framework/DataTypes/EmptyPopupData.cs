/*
 * Popup payload with no content of its own, used only to choose the exists-behaviour and
 * background. The third constructor has no explicit chain, so the parameterless base constructor
 * runs first and its defaults are then overwritten.
 */
using PirateKings.GUI.Darkbackground;

namespace PirateKings.Framework.DataTypes
{
    public class EmptyPopupData : PopupData
    {
        public EmptyPopupData() : base(PopupExistsBehaviour.DontShowNew)
        {
        }

        public EmptyPopupData(PopupExistsBehaviour existsBehaviour)  : base(existsBehaviour, StrangeUguiDarkBackgrounds.BackgroundType.PopupBackground)
        {
        }

        public EmptyPopupData(PopupExistsBehaviour existsBehaviour, StrangeUguiDarkBackgrounds.BackgroundType background)
        {
            PopupExistsBehaviour = existsBehaviour;
            RequestedBackground = background;
        }
    }
}
