using System;
using JellyTools.Extensions;
using PirateKings.GUI.Popups.FirstAvatarPopup;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The popup where the player enters his pirate name and picks his first avatar (one of two).
    /// </summary>
    public class AvatarEnterNamePopupView : BasePopupView
    {
        [SerializeField] private InputField _nameInput;
        [SerializeField] private FirstAvatarButtonController _firstAvatarButtons;
        [SerializeField] private string[] _firstAvatarIds;

        public FirstAvatarButtonController FirstAvatarButtons
        {
            get { return _firstAvatarButtons; }
        }

        // the left and the right pirate's avatar
        public string[] FirstAvatarIds
        {
            get { return _firstAvatarIds; }
        }

        public event Action<string> NameConfirmed;

        public string EnteredName
        {
            get { return _nameInput != null ? _nameInput.text : string.Empty; }
        }

        public void OnConfirmClick()
        {
            NameConfirmed.SafeInvoke(EnteredName);
        }
    }
}
