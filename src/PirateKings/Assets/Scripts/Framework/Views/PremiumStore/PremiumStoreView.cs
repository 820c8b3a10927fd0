/*
 * Presents the premium store page and exposes small setters that a mediator calls to lay it out.
 * These cover the status bar values, whether the special offer bundle shows at all, its banner
 * sprite or fallback item layout, the purchase button's price and colors, the bundle timer, and
 * the list of store item views built from a prefab. It holds no store logic; its only outward
 * signal is SpecialOfferPurchaseButtonClick. Show and Hide are coroutines that set the animator's
 * visibility flag and then wait the configured time, so a caller can yield on them until the
 * animation has had time to play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Framework.Controllers.Store;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.Framework.Views;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.PremiumStore
{
    /// <summary>
    /// The premium store page of the top wood bar: the player's status bar, the special offer bundle (a banner
    /// image, or the fallback layout of its items) with its purchase button, price and timer, and the store's items.
    /// </summary>
    public class PremiumStoreView : View
    {
        /// <summary>
        /// Must match the name of a bool parameter on _animator's controller; Show sets it true and
        /// Hide sets it false.
        /// </summary>
        private const string IS_VISIBLE_ANIMATION_PARAM_NAME = "IsVisible";

        [SerializeField] private PlayerStatusBar _playerStatusBar;
        [SerializeField] private GameObject _bundleRoot;
        [SerializeField] private Image _bundleImage;
        [SerializeField] private Sprite _bundleFallbackSprite;
        /// <summary>
        /// Index i holds the layout for a bundle of i + 1 items; starting with an empty array keeps
        /// the loops valid when nothing is assigned.
        /// </summary>
        [SerializeField] private StoreBundleItemsLayout[] _fallbackLayouts = new StoreBundleItemsLayout[0];
        [SerializeField] private GameObject _oneTimeOfferLabel;
        [SerializeField] private Button _specialOfferPurchaseButton;
        [SerializeField] private Image _specialOfferPurchaseButtonImage;
        [SerializeField] private TextMeshProUGUI _specialOfferPurchaseButtonText;
        /// <summary>
        /// The defaults reach ConfigurePurchaseButtonColors as the same color twice, so the
        /// midpoint blend leaves the button exactly this color.
        /// </summary>
        [SerializeField] private Color _defaultButtonColor = Color.white;
        [SerializeField] private Color _defaultButtonTextColor = Color.black;
        [SerializeField] private ShopTimer _bundleTimer;
        [SerializeField] private Button _bannerButton;
        [SerializeField] private Animator _animator;
        /// <summary>
        /// Show and Hide wait this fixed time after setting the animator flag; it is not read from
        /// the animation itself.
        /// </summary>
        [SerializeField] private float _showHideSeconds = 0.3f;
        [SerializeField] private Transform _itemsRoot;
        [SerializeField] private PremiumStoreItemView _itemPrefab;

        public event Action SpecialOfferPurchaseButtonClick;

        public PlayerStatusBar PlayerStatusBar
        {
            get { return _playerStatusBar; }
        }

        /// <summary>
        /// The button the store was opened from (set when the store is opened).
        /// </summary>
        public PremiumStoreAnalytics.OpenStoreButton OpenStoreTriggerButton { get; set; }

        public bool IsShown { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // Both buttons share one handler, so subscribers cannot tell a banner tap from a
            // purchase-button tap; TurnOffBannerButton stops the banner path while the purchase
            // button stays live.
            _specialOfferPurchaseButton.onClick.AddListener(OnSpecialOfferPurchaseButtonClick);
            _bannerButton.onClick.AddListener(OnSpecialOfferPurchaseButtonClick);
        }

        public void ClearItems()
        {
            // Passing true includes inactive item views; Destroy takes effect at the end of the
            // frame, so the old views are still children for the rest of this frame.
            foreach (PremiumStoreItemView item in _itemsRoot.GetComponentsInChildren<PremiumStoreItemView>(true))
            {
                Destroy(item.gameObject);
            }
        }

        public void AddItem(PremiumItem item, string price, string currencyCode)
        {
            // worldPositionStays false keeps the prefab's local layout values under the list;
            // items appear in call order.
            PremiumStoreItemView itemView = Instantiate(_itemPrefab, _itemsRoot, false);
            itemView.SetItem(item, price, currencyCode);
            Debugger.Log(string.Format("Premium store: {0} ({1} {2}) for {3} {4}", item.ID, item.Amount, item.Type, price, currencyCode));
        }

        public void InitializeStatusBar(long cash, int spins, int slotCoins, int shields)
        {
            if (_playerStatusBar != null)
            {
                _playerStatusBar.InitializeStatusBar(cash, spins, slotCoins, shields, -1);
            }
        }

        public void SetNoBundleMode()
        {
            SetActive(_bundleRoot, false);
        }

        public void SetWithBundleMode()
        {
            SetActive(_bundleRoot, true);
        }

        public void SetBundleImage(Sprite sprite)
        {
            if (_bundleImage != null)
            {
                _bundleImage.sprite = sprite;
            }
        }

        public void SetBundleFallbackImage()
        {
            SetBundleImage(_bundleFallbackSprite);
        }

        public void EnableFallbackLayouts()
        {
            SetFallbackLayoutsActive(true);
        }

        public void DisableFallbackLayouts()
        {
            SetFallbackLayoutsActive(false);
        }

        /// <summary>
        /// Because the non-matching layouts are deactivated here, EnableFallbackLayouts must run
        /// before this call; enabling afterwards would turn every layout back on.
        /// </summary>
        public void ConfigureFallbackLayout(bool isOneTimeOffer, List<BundleItem> bundleItems)
        {
            SetActive(_oneTimeOfferLabel, isOneTimeOffer);
            // A null list counts as zero items; then no index equals itemsCount - 1 = -1 and every
            // layout is hidden, as also happens with more items than layouts (e.g. 5 items and 4
            // layouts).
            int itemsCount = bundleItems == null ? 0 : bundleItems.Count;
            for (int i = 0; i < _fallbackLayouts.Length; i++)
            {
                StoreBundleItemsLayout layout = _fallbackLayouts[i];
                if (layout == null)
                {
                    continue;
                }

                // layout i shows i + 1 items
                if (i == itemsCount - 1)
                {
                    // Example: 3 bundle items give itemsCount - 1 = 2, so only _fallbackLayouts[2]
                    // is configured; this branch does not change its active state.
                    layout.ConfigureLayout(bundleItems);
                }
                else
                {
                    layout.gameObject.SetActive(false);
                }
            }
        }

        public void ConfigurePurchaseButtonColors(Color lightestColor, Color darkestColor, Color textColor)
        {
            if (_specialOfferPurchaseButtonImage != null)
            {
                // The button takes the midpoint of the two colors: lightest white (1,1,1) and
                // darkest black (0,0,0) give grey (0.5,0.5,0.5); alpha is blended the same way.
                _specialOfferPurchaseButtonImage.color = Color.Lerp(lightestColor, darkestColor, 0.5f);
            }
            if (_specialOfferPurchaseButtonText != null)
            {
                _specialOfferPurchaseButtonText.color = textColor;
            }
        }

        public void ConfigurePurchaseButtonDefaultColors()
        {
            ConfigurePurchaseButtonColors(_defaultButtonColor, _defaultButtonColor, _defaultButtonTextColor);
        }

        public void SetPurchaseButtonData(string price, string currencyCode)
        {
            if (_specialOfferPurchaseButtonText != null)
            {
                _specialOfferPurchaseButtonText.text = string.Format("{0} {1}", price, currencyCode);
            }
        }

        public void SetTimerMode(int remainingSeconds)
        {
            if (_bundleTimer != null)
            {
                // Initialize runs before Show so the timer already holds the remaining seconds
                // when it becomes visible.
                _bundleTimer.Initialize(remainingSeconds);
                _bundleTimer.Show();
            }
        }

        public void SetNoTimerMode()
        {
            if (_bundleTimer != null)
            {
                _bundleTimer.Hide();
            }
        }

        public void TurnOnBannerButton()
        {
            SetInteractable(_bannerButton, true);
        }

        public void TurnOffBannerButton()
        {
            SetInteractable(_bannerButton, false);
        }

        /// <summary>
        /// The bundle is shown as its banner only: no purchase button.
        /// </summary>
        public void ConfigureBannerOnly()
        {
            if (_specialOfferPurchaseButton != null)
            {
                // Only the purchase button is hidden; the banner button still raises the purchase
                // event unless TurnOffBannerButton is also called, and no method of this class
                // shows the purchase button again.
                _specialOfferPurchaseButton.gameObject.SetActive(false);
            }
        }

        public IEnumerator Show()
        {
            // The object is activated before the flag is set, because an inactive Animator does
            // not evaluate its parameters; IsShown turns true at once, before the wait.
            gameObject.SetActive(true);
            IsShown = true;
            if (_animator != null)
            {
                _animator.SetBool(IS_VISIBLE_ANIMATION_PARAM_NAME, true);
            }
            yield return new WaitForSeconds(_showHideSeconds);
        }

        public IEnumerator Hide()
        {
            // Hide leaves the GameObject active; only the animator flag and IsShown change, and
            // IsShown is already false while the animation plays.
            IsShown = false;
            if (_animator != null)
            {
                _animator.SetBool(IS_VISIBLE_ANIMATION_PARAM_NAME, false);
            }
            yield return new WaitForSeconds(_showHideSeconds);
        }

        /// <summary>
        /// Click handler of the special offer's purchase (and banner) button.
        /// </summary>
        public void OnSpecialOfferPurchaseButtonClick()
        {
            SpecialOfferPurchaseButtonClick.SafeInvoke();
        }

        private void SetFallbackLayoutsActive(bool isActive)
        {
            foreach (StoreBundleItemsLayout layout in _fallbackLayouts)
            {
                if (layout != null)
                {
                    layout.gameObject.SetActive(isActive);
                }
            }
        }

        private static void SetActive(GameObject target, bool isActive)
        {
            if (target != null)
            {
                target.SetActive(isActive);
            }
        }

        private static void SetInteractable(Button button, bool isInteractable)
        {
            if (button != null)
            {
                button.interactable = isInteractable;
            }
        }
    }
}
