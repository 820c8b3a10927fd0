/*
 * Runs a promo popup with a content image, an optional action button and a close button. Awake
 * registers with the animator's PopupFadeInBehaviour so that leaving the fade-in state reports the
 * popup as shown, and it caches the button image and element RectTransforms. The caller shows the
 * button as a custom texture, as a price button with optional colour, or hides it, and can add a
 * discount badge and an old price. Show activates the content and enables the animator, and clicks
 * raise ButtonClick or the base close report.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;
using UnityEngine.UI;
using PirateKings.Game.AnimationBehaviours;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// Guarantees an Animator on this object for Awake and AnimationController to fetch.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class PromoPopupView : BasePopupView
    {
        #region EVENTS
        public event Action ButtonClick;
        #endregion

        #region UNTIY EDITOR VARIABLES
        [SerializeField]
        protected Button _closeButton;

        [SerializeField]
        private Image _contentImage;

        [Header("Button Properties")]
        [SerializeField]
        private Button _button;

        [SerializeField]
        private Text _priceText;

        [SerializeField]
        private Text _currencyText;

        [SerializeField]
        private Text _salePercentageText;

        [SerializeField]
        private Image _saleImage;

        [SerializeField]
        private Text _oldPriceText;

        [SerializeField]
        private GameObject _priceContainer;
        #endregion

        #region PRIVATE VARIABLES
        private Animator _animator;
        /// <summary>
        /// The Image on _button, whose sprite or colour the display methods replace.
        /// </summary>
        private Image _defaultButtonImage;

        private RectTransform _closeButtonPosition;
        private RectTransform _popupButtonPosition;
        private RectTransform _contentImagePosition;
        #endregion
        #region MONOBEHAVIOUR CALLBACKS
        protected override void Awake()
        {
            base.Awake();        
            _animator = GetComponent<Animator>();
            // The animator controller must contain a PopupFadeInBehaviour, because the next line
            // uses it without a null check.
            var popupFadeInBehaviour = _animator.GetBehaviour<PopupFadeInBehaviour>();
            popupFadeInBehaviour.FadeInStateExit.AddListener(OnFadeInStateExit);
            _defaultButtonImage = _button.GetComponent<Image>();
            _closeButtonPosition = _closeButton.GetComponent<RectTransform>();
            _popupButtonPosition = _button.GetComponent<RectTransform>();
            _contentImagePosition = _contentImage.GetComponent<RectTransform>();
        }
        #endregion  

        #region PUBLIC METHODS

        /// <summary>
        /// Blocks both the close and action buttons until EnableViewElements is called.
        /// </summary>
        public void DisableViewElements()
        {
            _closeButton.interactable = false;
            _button.interactable = false;
        }

        public void EnableViewElements()
        {
            _closeButton.interactable = true;
            _button.interactable = true;
        }

        //Editor handler
        public void CloseClickHandler()
        {
            ReportCloseClicked();
        }

        //Editor handler
        public void ButtonClickHandler()
        {
            ButtonClick.SafeInvoke();
        }

        /// <summary>
        /// Values are anchored positions, so they are relative to each element's anchors rather
        /// than world space.
        /// </summary>
        public void PositionPopupElements(Vector2 closeButtonPosition, Vector2 buttonPosition, Vector2 contentImagePosition)
        {
            _closeButtonPosition.anchoredPosition = closeButtonPosition;
            _popupButtonPosition.anchoredPosition = buttonPosition;
            _contentImagePosition.anchoredPosition = contentImagePosition;
        }

        /// <summary>
        /// The sprite covers the whole texture, for example a 512x256 rect from the origin, and
        /// reuses the image's current normalized pivot so layout is unchanged.
        /// </summary>
        public void SetContentImage(Texture2D contentImage)
        {
            var imagePivot = _contentImage.rectTransform.pivot;
            _contentImage.sprite = Sprite.Create(contentImage,
                new Rect(0, 0, contentImage.width, contentImage.height),
                imagePivot);
        }

        /// <summary>
        /// Hides the price, sale badge and old price, then shows the texture as the button. The
        /// sprite uses the content image's pivot, Simple type draws it unsliced, and white colour
        /// leaves it untinted.
        /// </summary>
        public void DisplayCustomImageButton(Texture2D buttonTexture)
        {
            _priceContainer.SetActive(false);
            _saleImage.gameObject.SetActive(false);
            _oldPriceText.gameObject.SetActive(false);
            var buttonSprite = Sprite.Create(buttonTexture,
                new Rect(0f, 0f, buttonTexture.width, buttonTexture.height),
                _contentImage.rectTransform.pivot);
            DefaultButtonImage.sprite = buttonSprite;
            DefaultButtonImage.type = Image.Type.Simple;
            DefaultButtonImage.color = Color.white;
        }

        /// <summary>
        /// A null colour keeps the button's current colour, which may be one set by an earlier
        /// call; the sale badge and old price are not touched here.
        /// </summary>
        public void DisplayDynamicButton(Color? buttonColor, string formattedPrice, string currency)
        {
            var defaultDefaultButtonColor = DefaultButtonImage.color;
            DefaultButtonImage.color = buttonColor.HasValue ? buttonColor.Value : defaultDefaultButtonColor;
            _priceContainer.gameObject.SetActive(true);
            _priceText.text = formattedPrice;
            _currencyText.text = currency;
        }

        public void SwitchNoButtonMode()
        {
            _button.gameObject.SetActive(false);
        }

        /// <summary>
        /// A null colour keeps the badge's current colour.
        /// </summary>
        public void DisplayDiscountImage(Color? discountColor, string discountPercentAmount)
        {
            var defaultDiscountImageColor = _saleImage.color;
            _saleImage.color = discountColor.HasValue ? discountColor.Value : defaultDiscountImageColor;
            _saleImage.gameObject.SetActive(true);
            _salePercentageText.text = discountPercentAmount;
        }

        public void SetOldPrice(string oldPriceText)
        {
            _oldPriceText.text = oldPriceText;
            _oldPriceText.gameObject.SetActive(true);
        }

        /// <summary>
        /// Enabling the animator starts its state machine, whose fade-in exit triggers
        /// ReportPopupShown.
        /// </summary>
        public void Show()
        {
            _contentImage.gameObject.SetActive(true);
            AnimationController.enabled = true;
        }
        #endregion

        #region PRIVATE METHODS

        private void OnFadeInStateExit()
        {
            ReportPopupShown();
        }
        #endregion

        #region PRIVATE PROPERTIES
        /// <summary>
        /// Falls back to GetComponent when called before Awake has cached the animator.
        /// </summary>
        private Animator AnimationController
        {
            get
            {
                if (_animator == null)
                {
                    _animator = GetComponent<Animator>();
                }

                return _animator;
            }
        }

        /// <summary>
        /// Looks the image up lazily when a display method runs before Awake.
        /// </summary>
        private Image DefaultButtonImage
        {
            get
            {
                if (_defaultButtonImage == null)
                {
                    _defaultButtonImage = _button.GetComponent<Image>();
                }
                return _defaultButtonImage;
            }
        }
        #endregion
    }
}
