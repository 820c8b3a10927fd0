using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The tournament popup: the tournament's artwork (from its visual bundle), its leaderboard, the ended tournament's
    /// prize with its claim button, and a close button.
    /// </summary>
    public class TournamentPopupView : BasePopupView
    {
        [SerializeField] private Image _pointsIcon;
        [SerializeField] private Image _background;
        [SerializeField] private TMPro.TextMeshProUGUI _leaderboardText;
        [SerializeField] private TMPro.TextMeshProUGUI _prizeText;
        [SerializeField] private GameObject _claimButton;

        public event System.Action ClaimClicked;

        public void SetVisualData(DataTypes.TournamentVisualData visualData)
        {
            _pointsIcon.sprite = visualData.PointsSmallSprite;
            _background.sprite = visualData.CounterBackground;
        }

        /// <summary>One line a player: his place, name and score.</summary>
        public void SetLeaderboard(TournamentLeaderboard leaderboard)
        {
            var rows = new StringBuilder();
            for (int i = 0; leaderboard != null && leaderboard.Positions != null && i < leaderboard.Positions.Count; i++)
            {
                rows.AppendLine((i + 1) + ". " + leaderboard.Positions[i].PlayerName + " " + leaderboard.Positions[i].Score);
            }
            _leaderboardText.text = rows.ToString();
        }

        /// <summary>The ended tournament's prize and its claim button (none while it runs).</summary>
        public void SetPrize(TournamentGiftInformation gifts)
        {
            string prize = gifts != null ? gifts.GetEndedTournamentPrizeJson() : string.Empty;
            _prizeText.text = prize;
            _claimButton.SetActive(prize.Length > 0);
        }

        // Claim button click (UI event)
        public void OnClaimButtonClicked()
        {
            if (ClaimClicked != null)
            {
                ClaimClicked();
            }
        }

        // Close button click (UI event)
        public void OnCloseButtonClicked()
        {
            ReportCloseClicked();
        }
    }
}
