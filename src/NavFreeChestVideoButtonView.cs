/*
 * Drives a navigation button that slides in and out through Animator triggers, swaps its sprite
 * and label, and re-raises clicks as ButtonClicked. IsVisable is a local flag kept alongside the
 * image's active state, and both are checked before a trigger fires.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class NavFreeChestVideoButtonView : global::strange.extensions.mediation.impl.View
{
    private const string SHOW_TRIGGER = "Show";
    private const string HIDE_TRIGGER = "Hide";
    
    [SerializeField] private Image _buttonImage;
    [SerializeField] private Sprite _defaultButtonImage;
    [SerializeField] private Animator _animator;
    [SerializeField] private TMPro.TextMeshProUGUI _buttonText;
    [SerializeField] private Button _button;
    
    public bool IsVisable { get; private set; }

    public event Action ButtonClicked;

    public void ShowButton()
    {
        // The Show trigger is skipped only when the flag is set and the image is active, so an
        // inactive image gets the trigger again even if IsVisable is already true.
        if (IsVisable && _buttonImage.IsActive())
        {
            return;
        }
    
        IsVisable = true;
        _animator.SetTrigger(SHOW_TRIGGER);
    }
    
    public void HideButton()
    {
        // Hiding needs both an active image and the flag set; otherwise no trigger fires and
        // IsVisable keeps its value.
        if (!_buttonImage.IsActive() || !IsVisable)
        {
            return;
        }
        
        _animator.SetTrigger(HIDE_TRIGGER);
        IsVisable = false;
    }

    public void SetButtonImage(Sprite sprite)
    {
        _buttonImage.sprite = sprite;
    }
    
    public void SetDefaultButtonImage()
    {
        SetButtonImage(_defaultButtonImage);
    }

    public void ButtonClickedHandler()
    {
        ButtonClicked.SafeInvoke();
    }

    public void SetInteractable(bool isInteractable)
    {
        _button.interactable = isInteractable;
    }

    public void SetButtonText(string text)
    {
        // Null or empty text falls back to the default label instead of blanking it.
        if (text.IsNullOrEmpty())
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
}
