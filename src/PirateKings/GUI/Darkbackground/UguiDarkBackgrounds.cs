using System.Collections;
using UnityEngine;

namespace PirateKings.GUI.Darkbackground
{
    /// <summary>
    /// The scene's dark backgrounds as a singleton, for the code outside the popup manager (purchases, the out of
    /// spins funnel, the avatars page): shows them through its StrangeUguiDarkBackgrounds.
    /// </summary>
    [RequireComponent(typeof(StrangeUguiDarkBackgrounds))]
    public class UguiDarkBackgrounds : JellySingleton<UguiDarkBackgrounds, UguiDarkBackgrounds>
    {
        public enum BackgroundType
        {
            None = StrangeUguiDarkBackgrounds.BackgroundType.None,
            PopupBackground = StrangeUguiDarkBackgrounds.BackgroundType.PopupBackground,
            PromoPopupBackground = StrangeUguiDarkBackgrounds.BackgroundType.PromoPopupBackground,
            Black = StrangeUguiDarkBackgrounds.BackgroundType.Black,
            Transparent = StrangeUguiDarkBackgrounds.BackgroundType.Transparent,
            HalfBlack = StrangeUguiDarkBackgrounds.BackgroundType.HalfBlack
        }

        private StrangeUguiDarkBackgrounds _backgrounds;

        public override void Init()
        {
            _backgrounds = GetComponent<StrangeUguiDarkBackgrounds>();
        }

        public IEnumerator SetBackground(BackgroundType backgroundType, bool dontWaitForPreviousBackgroundHide)
        {
            if (_backgrounds == null)
            {
                _backgrounds = GetComponent<StrangeUguiDarkBackgrounds>();
            }
            return _backgrounds.SetBackground((StrangeUguiDarkBackgrounds.BackgroundType)backgroundType, dontWaitForPreviousBackgroundHide);
        }
    }
}
