using System;
using JellyTools.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The popup where the player enters his pirate name.
    /// </summary>
    public class AvatarEnterNamePopupView : BasePopupView
    {
        [SerializeField] private InputField _nameInput;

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
