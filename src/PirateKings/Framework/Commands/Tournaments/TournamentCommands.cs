/*
 * Two strange commands for tournament events. The first forwards the crm popup's button to
 * ShowTournamentPopupSignal. The second claims the ended tournament through the tournaments
 * service and waits for the prize effect to finish. Only then does it dispatch
 * ReturnCrmNavButtonSignal, so the HUD's event slot is handed back. The claim command retains
 * itself across the promise chain. It ends with Release once the effect completes, or with Fail on
 * any rejection along the chain.
 */
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Tournaments;
using strange.extensions.command.impl;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Commands.Tournaments
{
    /// <summary>The crm popup's tournament button: opens the tournament popup (its leaderboard).</summary>
    public class OpenTournamentLeaderboardFromCrmPopupCommand : Command
    {
        [Inject]
        public ShowTournamentPopupSignal ShowTournamentPopupSignal { get; set; }

        public override void Execute()
        {
            // TournamentPopupTrigger declares no values, so default gives its zero value; false
            // fills the signal's second parameter.
            ShowTournamentPopupSignal.Dispatch(default(TournamentPopupTrigger), false);
        }
    }

    /// <summary>Claims the ended tournament's prizes on the server, plays their effect, then gives the HUD's event slot back.</summary>
    public class ClaimTournamentPrizesCommand : Command
    {
        [Inject]
        public ITournamentsService TournamentsService { get; set; }

        [Inject]
        public ITournamentsFxManager TournamentsFxManager { get; set; }

        [Inject]
        public ReturnCrmNavButtonSignal ReturnCrmNavButtonSignal { get; set; }

        private readonly ClaimTournamentGiftSignalParam _param;

        public ClaimTournamentPrizesCommand(ClaimTournamentGiftSignalParam param)
        {
            _param = param;
        }

        public override void Execute()
        {
            Retain();
            // A null prize list is replaced by an empty one, so both the log line and the effect
            // receive a list rather than null.
            var prizes = _param.Prizes ?? new List<TournamentValuableGift>();
            TournamentsService.Claim().Then(() =>
            {
                Debugger.Log("ClaimTournamentPrizesCommand: tournament " + _param.TournamentId + " claimed, prizes " + new TournamentGiftInformation { EndedTournamentPrize = prizes }.GetEndedTournamentPrizeJson());
                return TournamentsFxManager.PlayClaimTournamentPrizeEffect(prizes);
            }).Done(() =>
            {
                ReturnCrmNavButtonSignal.Dispatch();
                Release();
            }, e =>
            {
                Debugger.Log("ClaimTournamentPrizesCommand: " + e.Message, Debugger.LogLevelType.Error);
                Fail();
            });
        }
    }
}
