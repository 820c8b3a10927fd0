/*
 * Pair of avatar choice buttons. Each side keeps the avatar id from its setup call, and a click
 * raises that side's event with that id, which is null if the side was never set up. Selecting a
 * side makes its button non-interactable and shows its pressed images. SetInteractable overrides
 * both sides at once, including a selected one.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.GUI.Popups.FirstAvatarPopup
{
    public class FirstAvatarButtonController : MonoBehaviour
    {
        [SerializeField] private FirstAvatarPirateButton _leftPirate;
        [SerializeField] private FirstAvatarPirateButton _rightPirate;

        private string _leftAvatarId;
        private string _rightAvatarId;
        
        public event Action<string> LeftPirateButtonClick;
        public event Action<string> RightPirateButtonClick;

        public void SetupLeftButton(string pirateAvatarId, Sprite pirateAvatarSprite)
        {
            _leftAvatarId = pirateAvatarId;
            _leftPirate.Setup(pirateAvatarSprite);
        }
        
        public void SetupRightButton(string pirateAvatarId, Sprite pirateAvatarSprite)
        {
            _rightAvatarId = pirateAvatarId;
            _rightPirate.Setup(pirateAvatarSprite);
        }


        public void LeftButtonClickHandler()
        {
            LeftPirateButtonClick.SafeInvoke(_leftAvatarId);
        }

        public void RightButtonClickHandler()
        {
            RightPirateButtonClick.SafeInvoke(_rightAvatarId);
        }

        /// <summary>
        /// Selecting one side does not unselect the other side here; each side's state is changed
        /// only by its own methods.
        /// </summary>
        public void SelectLeftButton()
        {
            _leftPirate.SetButtonState(true);
        }
        
        public void UnselectLeftButton()
        {
            _leftPirate.SetButtonState(false);
        }

        public void SelectRightButton()
        {
            _rightPirate.SetButtonState(true);
        }
        
        public void UnselectRightButton()
        {
            _rightPirate.SetButtonState(false);
        }
        
        public void SetInteractable(bool interactable)
        {
            _leftPirate.SetInteractable(interactable);
            _rightPirate.SetInteractable(interactable);
        }
    }
}
