using PirateKings.GUI.Darkbackground;
using UnityEngine;

/// <summary>
/// The dark backgrounds behind the old popups, as a singleton: shows one by type through its StrangeUguiDarkBackgrounds.
/// </summary>
[RequireComponent(typeof(StrangeUguiDarkBackgrounds))]
public class DarkBackgrounds : JellySingleton<DarkBackgrounds, DarkBackgrounds>
{
    public enum BackgroundType
    {
        None = StrangeUguiDarkBackgrounds.BackgroundType.None,
        PopupBackground = StrangeUguiDarkBackgrounds.BackgroundType.PopupBackground
    }

    public void Show(BackgroundType backgroundType)
    {
        StartCoroutine(GetComponent<StrangeUguiDarkBackgrounds>().SetBackground((StrangeUguiDarkBackgrounds.BackgroundType)backgroundType, false));
    }
}
