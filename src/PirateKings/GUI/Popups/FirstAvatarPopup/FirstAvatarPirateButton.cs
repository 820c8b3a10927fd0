/*
 * A single avatar button: Setup swaps the shown sprite, and SetButtonState ties the pressed state
 * to the button's interactability and to a set of extra images. The Button is cached in Awake, so
 * the state methods need Awake to have run first.
 */
using JellyTools.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.GUI.Popups.FirstAvatarPopup
{
    [RequireComponent(typeof(Button))]
    public class FirstAvatarPirateButton : MonoBehaviour
    {
        [SerializeField] private Image _avatarImage;
        [SerializeField] private Image[] _buttonImages;

        private Button _button;

        protected void Awake()
        {
            _button = GetComponent<Button>();
        }

        public void Setup(Sprite avatarSprite)
        {
            _avatarImage.sprite = avatarSprite;
        }

        public void SetButtonState(bool isPressed)
        {
            // Pressed means not clickable; if no images are assigned, this interactable change is
            // the only effect.
            SetInteractable(!isPressed);
            
            if (_buttonImages.IsNullOrEmpty())
            {
                return;
            }
            
            foreach (var image in _buttonImages)
            {
                image.gameObject.SetActive(isPressed);
            }
        }

        public void SetInteractable(bool isInteractable)
        {
            _button.interactable = isInteractable;
        }
    }
}
