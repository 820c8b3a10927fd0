using System;
using UnityEngine;

/// <summary>
/// The legacy (non UI) dark backgrounds behind the old popups: shows one background object by type.
/// </summary>
public class DarkBackgrounds : JellySingleton<DarkBackgrounds, DarkBackgrounds>
{
    public enum BackgroundType
    {
        None,
        PopupBackground
    }

    [Serializable]
    public class BackgroundObject
    {
        public BackgroundType Type;
        public GameObject Background;
    }

    [SerializeField] private BackgroundObject[] _backgrounds = new BackgroundObject[0];

    public BackgroundType CurrentBackground { get; private set; }

    public void Show(BackgroundType backgroundType)
    {
        CurrentBackground = backgroundType;
        foreach (var background in _backgrounds)
        {
            if (background != null && background.Background != null)
            {
                background.Background.SetActive(background.Type == backgroundType);
            }
        }
    }
}
