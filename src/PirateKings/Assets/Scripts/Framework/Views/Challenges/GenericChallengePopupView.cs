/*
 * Builds the tier reward list of a challenge popup by instantiating one ChallengeRewardItemView
 * for each tier that has gifts. It also swaps in the challenge's explanation and button sprites
 * when they are provided. SetPrizes first sets the default-tier marker and then creates the rows
 * in list order.
 */
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Challenges;
using UnityEngine;
using UnityEngine.UI;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Framework.Views.Challenges
{
    public class GenericChallengePopupView : BaseChallengePopupView
    {
        [SerializeField]
        private Image _explanationImage;

        [SerializeField]
        private Image _bottomButtonImage;

        [SerializeField]
        [Header("Rewards Content")]
        private GameObject _rewardItemPrefab;

        [SerializeField]
        private Transform _rewardsContentHolder;

        [SerializeField]
        private GameObject _defaultTierIndicator;

        public override void UpdateAssets(ChallengeVisualData visualData)
        {
            base.UpdateAssets(visualData);

            // A null sprite keeps whatever the prefab already shows.
            if (visualData.PopupExplanationBoxSprite != null)
            {
                _explanationImage.sprite = visualData.PopupExplanationBoxSprite;
            }

            if (visualData.PopupRedirectButtonSprite != null)
            {
                _bottomButtonImage.sprite = visualData.PopupRedirectButtonSprite;
            }
        }

        public void SetPrizes(int playerTierIndex, List<ChallengeTierData> prizes, Sprite prizeHighlightedSprite, Sprite prizeDefaultSprite)
        {
            SetTierIndicator(playerTierIndex);
            SetRewardItems(prizes, playerTierIndex, prizeHighlightedSprite, prizeDefaultSprite);
        }

        private void SetTierIndicator(int tierIndex)
        {
            // A negative index matches no row in SetRewardItems, so this marker is shown instead
            // of a highlighted row.
            bool isDefaultTier = tierIndex < 0;

            _defaultTierIndicator.gameObject.SetActive(isDefaultTier);
        }

        private void SetRewardItems(List<ChallengeTierData> prizes, int playerTierIndex, Sprite prizeHighlightedSprite, Sprite prizeDefaultSprite)
        {
            // index counts only the rows actually created, so playerTierIndex is matched against
            // tiers that have gifts, not positions in prizes. For tiers A (no gifts), B and C with
            // playerTierIndex 1, row C is highlighted.
            int index = 0;
            bool lineIsFullyVisible = true;
            foreach (ChallengeTierData prize in prizes)
            {
                if (prize.GiftValuablesAmount == null || prize.GiftValuablesAmount.Count == 0)
                {
                    continue;
                }

                GameObject rewardItemObject = Instantiate(_rewardItemPrefab);
                // Passing false keeps the prefab's local layout under the holder instead of
                // preserving its world position.
                rewardItemObject.transform.SetParent(_rewardsContentHolder, false);

                ChallengeRewardItemView rewardItemView = rewardItemObject.GetComponent<ChallengeRewardItemView>();

                bool shouldHighlight = playerTierIndex == index;

                rewardItemView.Set(prize.TierTargetScore, shouldHighlight, lineIsFullyVisible, prize.GiftValuablesAmount, prizeHighlightedSprite, prizeDefaultSprite);
                index++;

                // Once the highlighted row has been made, every later row is drawn dimmed. The
                // highlighted row itself and the rows before it stay fully visible.
                if (lineIsFullyVisible)
                {
                    lineIsFullyVisible = !shouldHighlight;
                }
            }
        }
    }
}
