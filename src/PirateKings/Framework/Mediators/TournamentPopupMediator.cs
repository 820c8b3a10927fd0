namespace PirateKings.Framework.Mediators
{
    using DataTypes;
    using Views;

    /// <summary>
    /// Shows the tournament popup's data and closes it on the close button.
    /// </summary>
    public class TournamentPopupMediator : BasePopupMediator<TournamentPopupData>
    {
        [Inject]
        public TournamentPopupView View { get; set; }

        protected override void Initialize()
        {
            base.Initialize();

            if (PopupData.VisualData != null)
            {
                View.SetVisualData(PopupData.VisualData);
            }

            View.CloseClicked -= OnCloseClicked;
            View.CloseClicked += OnCloseClicked;
        }

        protected override void Remove()
        {
            base.Remove();

            View.CloseClicked -= OnCloseClicked;
        }

        private void OnCloseClicked()
        {
            CloseView(View);
        }
    }
}
