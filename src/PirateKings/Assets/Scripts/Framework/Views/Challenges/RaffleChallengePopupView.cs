/*
 * Raffle variant of the challenge popup. It takes optional explanation and store-button sprites
 * from the visual data, shows a score title, and forwards claim clicks to ClaimButtonClicked
 * listeners.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes.Challenges;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.Challenges
{
    public class RaffleChallengePopupView : BaseChallengePopupView
    {
        [SerializeField]
        [Header("Raffle popup UI")]
        private Image _explanationImage;

        [SerializeField]
        private Image _storeButtonImage;

        [SerializeField]
        private GameObject _claimButtonGameObject;

        [SerializeField]
        [Header("Balance Title")]
        private TMPro.TextMeshProUGUI _scoreTitle;

        public event Action ClaimButtonClicked;

        public override void UpdateAssets(ChallengeVisualData visualData)
        {
            base.UpdateAssets(visualData);

            // A null sprite keeps the one already on the image.
            if (visualData.PopupExplanationBoxSprite != null)
            {
                _explanationImage.sprite = visualData.PopupExplanationBoxSprite;
            }

            if (visualData.PopupRedirectButtonSprite != null)
            {
                _storeButtonImage.sprite = visualData.PopupRedirectButtonSprite;
            }
        }

        public void SetScoreTitle(string text)
        {
            _scoreTitle.text = text;
        }

        /// <summary>
        /// The store and claim buttons are kept mutually exclusive: each Activate call shows one
        /// and hides the other.
        /// </summary>
        public void ActivateStoreButton()
        {
            _storeButtonImage.gameObject.SetActive(true);
            _claimButtonGameObject.SetActive(false);
        }

        public void ActivateClaimButton()
        {
            _claimButtonGameObject.SetActive(true);
            _storeButtonImage.gameObject.SetActive(false);
        }

        public void OnClaimButtonClicked()
        {
            ClaimButtonClicked.SafeInvoke();
        }
    }
}
