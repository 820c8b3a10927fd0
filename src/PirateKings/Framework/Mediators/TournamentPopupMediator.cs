/*
 * Initialize shows the popup's visual data when there is any, hooks the view's close and claim
 * events and asks the tournaments service for the leaderboard. The answer fills the view's
 * leaderboard and prize and is kept in _leaderboard for the claim. Claim and close both end in
 * CloseView, and Remove unhooks the events.
 */
namespace PirateKings.Framework.Mediators
{
    using System;
    using DataTypes;
    using DataTypes.Tournaments;
    using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
    using Services;
    using Signals.Tournaments;
    using Views;

    /// <summary>
    /// Shows the tournament popup's data and the tournament's leaderboard from the server; the ended tournament's
    /// claim dispatches ClaimTournamentPrizesSignal with its prizes and closes the popup, as the close button does.
    /// </summary>
    public class TournamentPopupMediator : BasePopupMediator<TournamentPopupData>
    {
        [Inject]
        public TournamentPopupView View { get; set; }

        [Inject]
        public ITournamentsService TournamentsService { get; set; }

        [Inject]
        public ClaimTournamentPrizesSignal ClaimTournamentPrizesSignal { get; set; }

        /// <summary>
        /// Null until the leaderboard request resolves; OnClaimClicked reads it unchecked, so the
        /// claim needs the leaderboard to have arrived.
        /// </summary>
        private GetTournamentLeaderboardResponse _leaderboard;

        protected override void Initialize()
        {
            base.Initialize();

            if (PopupData.VisualData != null)
            {
                View.SetVisualData(PopupData.VisualData);
            }

            // Unsubscribing before subscribing keeps a second Initialize from adding the handlers
            // twice.
            View.CloseClicked -= OnCloseClicked;
            View.CloseClicked += OnCloseClicked;
            View.ClaimClicked -= OnClaimClicked;
            View.ClaimClicked += OnClaimClicked;
            // The prize stays cleared until OnLeaderboard sets it from the response's gift
            // information.
            View.SetPrize(null);
            // A failed request is only logged, so the popup stays with no leaderboard and no
            // prize.
            TournamentsService.GetLeaderboard().Done(OnLeaderboard, e => Debugger.Log("TournamentPopupMediator: " + e.Message, Debugger.LogLevelType.Error));
        }

        protected override void Remove()
        {
            base.Remove();

            View.CloseClicked -= OnCloseClicked;
            View.ClaimClicked -= OnClaimClicked;
        }

        private void OnLeaderboard(GetTournamentLeaderboardResponse response)
        {
            _leaderboard = response;
            View.SetLeaderboard(response.Leaderboard);
            View.SetPrize(response.GiftInformation);
            // The log counts zero players when the leaderboard has no positions, and shows the
            // time left only while it is above zero.
            Debugger.Log("TournamentPopupMediator: leaderboard of " + response.TournamentId + ", " + (response.Leaderboard.Positions != null ? response.Leaderboard.Positions.Count : 0)
                + " players, your score " + response.PlayerScore + (response.RemaningTimeInSec > 0 ? ", " + response.RemaningTimeInSec + "s left" : ", ended"));
        }

        private void OnClaimClicked()
        {
            // Prizes is null when the response carried no gift information.
            ClaimTournamentPrizesSignal.Dispatch(new ClaimTournamentGiftSignalParam
            {
                TournamentId = _leaderboard.TournamentId,
                Prizes = _leaderboard.GiftInformation != null ? _leaderboard.GiftInformation.EndedTournamentPrize : null,
            });
            CloseView(View);
        }

        private void OnCloseClicked()
        {
            CloseView(View);
        }
    }
}
