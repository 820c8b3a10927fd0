/*
 * Shows the outcome of an ended challenge: either a panel listing the prizes won or a no-prizes
 * panel, with one region per gift type for cash, shields, spins and slot coins. SetPrizesView
 * switches the panels and then fills the regions from the gift list. SetNoPrizesView only switches
 * the panels and leaves the region contents as they were. Filling first hides every region, then
 * each gift with a positive amount turns its own region back on.
 */
using PirateKings.Assets.Scripts.Framework.Helpers.CashDisplay;
using UnityEngine;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Framework.Views.Challenges
{
    public class GenericChallengeResultsPopupView : BaseChallengePopupView
    {
        [SerializeField]
        [Header("Results Panels")]
        private GameObject _prizesGameObject;

        [SerializeField]
        private GameObject _noPrizesGameObject;

        [Header("Gifts Region")]
        [SerializeField]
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

        /// <summary>
        /// Created anew at the start of each fill, before any gift is read, because SetGift uses it
        /// for cash amounts.
        /// </summary>
        private ICashFormatter _cashFormatter;

        public void SetPrizesView(ChallengeGiftInfo gifts)
        {
            _prizesGameObject.gameObject.SetActive(true);
            _noPrizesGameObject.gameObject.SetActive(false);
            SetRewardItems(gifts);
        }

        public void SetNoPrizesView()
        {
            _prizesGameObject.gameObject.SetActive(false);
            _noPrizesGameObject.gameObject.SetActive(true);
        }

        private void SetRewardItems(ChallengeGiftInfo gifts)
        {
            _cashFormatter = CashFormatterFactory.CreateCashFormatter(CashFormatType.Max4Digits);

            TurnOffAllGifts();

            // EndedTournamentPrize is enumerated without a null check. An empty list leaves the
            // prize panel showing with every region hidden.
            foreach (TournamentValuableGift gift in gifts.EndedTournamentPrize)
            {
                SetGift(gift.Valuable, gift.Amount);
            }
        }

        private void TurnOffAllGifts()
        {
            _cashRegion.gameObject.SetActive(false);
            _shieldsRegion.gameObject.SetActive(false);
            _spinsRegion.gameObject.SetActive(false);
            _dailyCoinRegion.gameObject.SetActive(false);
        }

        private void SetGift(GiftValuableType valuableType, long amount)
        {
            switch (valuableType)
            {
                // Cash goes through the compact formatter, while the other types print the raw
                // number. When two gifts share a type, the last one decides the text and
                // visibility. A non-positive amount writes the text but keeps the region hidden.
                case GiftValuableType.Cash:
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
                // Unknown hides all four regions and undoes any that earlier gifts in the list
                // turned on. Only gifts that come after it can show a region again.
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
