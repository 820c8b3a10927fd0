/*
 * A free-chest video button in the main menu that removes itself on web and desktop builds or when
 * its login flag is off. Otherwise it offers setters for its sprite, text, notification badge and
 * active state, plus a ButtonClicked event.
 */
using JellyTools.Extensions;
using PirateKings.GUI.MainMenu;
using PirateKings.Managers.Helpers;
using PirateKings.UI.Coupons.Offerwall;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class MenuFreeChestVideoButtonView : View
{
    [SerializeField] private Image _buttonImage;
    [SerializeField] private Sprite _defualtButtonImage;
    [SerializeField] private Text _buttonText;
    [SerializeField] private MainMenuNotificationCounter _notification;

    public event System.Action ButtonClicked;

    protected override void Awake()
    {
        base.Awake();

        if (RuntimePlatformHelper.IsWeb || RuntimePlatformHelper.IsDesktop)
        {
            Destroy(gameObject);
            // Destroy takes effect at the end of the frame, so the return stops the rest of Awake
            // from reading the login response for an object already being removed.
            return;
        }     
        
        var isVideosEnabledVariable = LoginResponseContainer.LoginResponse.Variables.is_wooden_chest_enabled_v277;

        if (!isVideosEnabledVariable)
        {
            Destroy(gameObject);
        }
    }

    public void SetButtonImage(Sprite sprite)
    {
        _buttonImage.sprite = sprite;
    }

    public void SetDefaultButtonImage()
    {
        SetButtonImage(_defualtButtonImage);
    }

    public void SetButtonText(string text)
    {
        // Null or empty text falls back to the default free-video label.
        if(text.IsNullOrEmpty())
        {
            SetButtonDefaultText();
            return;
        }

        _buttonText.text = text;
    }

    public void SetButtonDefaultText()
    {
        SetButtonText(PirateKingStrings.Buttons.FreeVideoButton);
    }

    public void ShowNotificationIcon()
    {
        SetNotificationActive(true);
    }

    public void HideNotificationIcon()
    {
        SetNotificationActive(false);
    }

    private void SetNotificationActive(bool isActive)
    {
        // The badge is driven through the counter: 1 shows it and 0 hides it.
        _notification.SetNotificationsCount(isActive ? 1 : 0);
    }

    public void ButtonClickedHandler()
    {
        ButtonClicked.SafeInvoke();
    }

    public void SetButtonActiveState(bool state)
    {
        // Toggles the whole GameObject, not just the button component.
        gameObject.SetActive(state);
    }
}
