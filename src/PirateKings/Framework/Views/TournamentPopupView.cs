using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The tournament popup: the tournament's artwork (from its visual bundle) and a close button.
    /// </summary>
    public class TournamentPopupView : BasePopupView
    {
        [SerializeField] private Image _pointsIcon;
        [SerializeField] private Image _background;

        public void SetVisualData(DataTypes.TournamentVisualData visualData)
        {
            _pointsIcon.sprite = visualData.PointsSmallSprite;
            _background.sprite = visualData.CounterBackground;
        }

        // Close button click (UI event)
        public void OnCloseButtonClicked()
        {
            ReportCloseClicked();
        }
    }
}
