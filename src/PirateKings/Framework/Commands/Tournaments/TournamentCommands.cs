using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Tournaments;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.Tournaments
{
    /// <summary>The crm popup's tournament button: opens the tournament popup (its leaderboard).</summary>
    public class OpenTournamentLeaderboardFromCrmPopupCommand : Command
    {
        [Inject]
        public ShowTournamentPopupSignal ShowTournamentPopupSignal { get; set; }

        public override void Execute()
        {
            ShowTournamentPopupSignal.Dispatch(default(TournamentPopupTrigger), false);
        }
    }

    /// <summary>Claims the ended tournament's prizes on the server, then gives the HUD's event slot back.</summary>
    public class ClaimTournamentPrizesCommand : Command
    {
        [Inject]
        public ITournamentsService TournamentsService { get; set; }

        [Inject]
        public ReturnCrmNavButtonSignal ReturnCrmNavButtonSignal { get; set; }

        public ClaimTournamentPrizesCommand(ClaimTournamentGiftSignalParam param)
        {
        }

        public override void Execute()
        {
            Retain();
            TournamentsService.Claim().Done(() =>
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
