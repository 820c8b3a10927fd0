/*
 * Fills one row of a challenge reward table: the tier's target score, highlight styling, a dimmed
 * look for some rows, and one region per gift type. Set works in a fixed order: header sprites and
 * score, then colours, then opacity, then it hides every gift region before turning on those whose
 * gifts carry a positive amount. The cash formatter is created inside Set before the gift loop
 * because SetPrize reads it for cash amounts.
 */
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Framework.Helpers.CashDisplay;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Framework.Views.Challenges
{
    public class ChallengeRewardItemView : View
    {
        [Header("Tier Elements")]
        [SerializeField]
        private TMPro.TextMeshProUGUI _tierValue;

        [SerializeField]
        private Image _defaultTierHeaderIcon;

        [SerializeField]
        private Image _highlightedTierHeaderIcon;

        [SerializeField]
        private Image _tierHeaderBackgroundImage;

        [SerializeField]
        private Image _highlightedLineBackgroundImage;

        [SerializeField]
        private Image _defaultLineBackgroundImage;

        [SerializeField]
        private CanvasGroup _canvasGroup;

        [SerializeField]
        private Image _currentTierIndicator;

        [SerializeField]
        [Header("Rewards Panel")]
        private GameObject _cashRegion;

        [SerializeField]
        private TMPro.TextMeshProUGUI _cashAmountText;

        [SerializeField]
        private GameObject _spinsRegion;

        [SerializeField]
        private TMPro.TextMeshProUGUI _spinsAmountText;

        [SerializeField]
        private GameObject _dailyCoinRegion;

        [SerializeField]
        private TMPro.TextMeshProUGUI _coinsAmountText;

        [SerializeField]
        private GameObject _shieldsRegion;

        [SerializeField]
        private TMPro.TextMeshProUGUI _shieldAmountText;

        private ICashFormatter _cashFormatter;
        /// <summary>
        /// Header background tints picked by SetRewardsTierColors. The second one is used only when
        /// shouldHighlight is true.
        /// </summary>
        private readonly Color32 _defaultTierHeaderBgColor = new Color32(201, 193, 157, 255);
        private readonly Color32 _highlightedTierHeaderBgColor = new Color32(255, 167, 34, 255);

        /// <summary>
        /// gifts is iterated without a null check, so callers must pass a list. An empty list
        /// leaves every gift region hidden. If two gifts share a type, the later one's text and
        /// visibility win.
        /// </summary>
        public void Set(long tierTargetScore, bool shouldHighlight, bool lineIsFullyVisible,  List<TournamentValuableGift> gifts, Sprite prizeHighlightedSprite, Sprite prizeDefaultSprite)
        {
            _highlightedTierHeaderIcon.sprite = prizeHighlightedSprite;
            _defaultTierHeaderIcon.sprite = prizeDefaultSprite;

            _tierValue.text = tierTargetScore.ToString();

            SetRewardsTierColors(shouldHighlight);
            SetLineVisibility(lineIsFullyVisible);

            TurnOffAllGifts();

            _cashFormatter = CashFormatterFactory.CreateCashFormatter(CashFormatType.Max4Digits);

            foreach (TournamentValuableGift gift in gifts)
            {
                SetPrize(gift.Valuable, gift.Amount);
            }
        }

        private void SetRewardsTierColors(bool shouldHighlight)
        {
            // Each highlight-dependent pair is toggled in opposite directions, so exactly one of
            // the default and highlighted versions shows. The current-tier indicator appears only
            // on the highlighted row.
            _tierHeaderBackgroundImage.color = shouldHighlight ? _highlightedTierHeaderBgColor : _defaultTierHeaderBgColor;
            _highlightedLineBackgroundImage.gameObject.SetActive(shouldHighlight);
            _defaultLineBackgroundImage.gameObject.SetActive(!shouldHighlight);
            _highlightedTierHeaderIcon.gameObject.SetActive(shouldHighlight);
            _defaultTierHeaderIcon.gameObject.SetActive(!shouldHighlight);
            _currentTierIndicator.gameObject.SetActive(shouldHighlight);
        }

        private void SetLineVisibility(bool fullyVisible)
        {
            // A row that is not fully visible is drawn at 80% opacity. Every other row is fully
            // opaque.
            _canvasGroup.alpha = fullyVisible ? 1f : 0.8f;
        }

        private void TurnOffAllGifts()
        {
            // Resetting every region first lets SetPrize only switch regions on, so a second call
            // to Set never keeps a region from the previous gift list.
            _cashRegion.gameObject.SetActive(false);
            _shieldsRegion.gameObject.SetActive(false);
            _spinsRegion.gameObject.SetActive(false);
            _dailyCoinRegion.gameObject.SetActive(false);
        }

        private void SetPrize(GiftValuableType valuableType, long amount)
        {
            switch (valuableType)
            {
                case GiftValuableType.Cash:
                    // Cash uses the compact formatter, while the other types print the raw number.
                    // A zero or negative amount updates the text but keeps the region hidden.
                    _cashAmountText.text = _cashFormatter.GetText(amount);
                    _cashRegion.gameObject.SetActive(amount > 0);
                    break;
                case GiftValuableType.Shield:
                    _shieldAmountText.text = amount.ToString();
                    _shieldsRegion.gameObject.SetActive(amount > 0);
                    break;
                case GiftValuableType.Spins:
                    _spinsAmountText.text = amount.ToString();
                    _spinsRegion.gameObject.SetActive(amount > 0);
                    break;
                case GiftValuableType.SlotCoin:
                    _coinsAmountText.text = amount.ToString();
                    _dailyCoinRegion.gameObject.SetActive(amount > 0);
                    break;
                // An Unknown gift hides all four regions, including any that earlier gifts in the
                // same list had switched on.
                case GiftValuableType.Unknown:
                    _cashRegion.gameObject.SetActive(false);
                    _shieldsRegion.gameObject.SetActive(false);
                    _spinsRegion.gameObject.SetActive(false);
                    _dailyCoinRegion.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
