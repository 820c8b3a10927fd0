using JellyTools;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Services;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.Tournaments
{
    /// <summary>
    /// Opens the tournament popup when the player has a running tournament (the tournaments service of the
    /// gameplay context); fails otherwise.
    /// </summary>
    public class ShowTournamentPopupCommand : Command
    {
        private readonly TournamentPopupTrigger _trigger;

        // The signal's second value (a flag no caller in this part of the game sets) is not used here
        public ShowTournamentPopupCommand(TournamentPopupTrigger trigger, bool flag)
        {
            _trigger = trigger;
        }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void Execute()
        {
            var tournamentsService = JellyServiceLocator.GameplayContext.GetInstance<ITournamentsService>();
            if (tournamentsService == null || !tournamentsService.IsInitialized || !tournamentsService.HasTournaments)
            {
                Debugger.Log("ShowTournamentPopupCommand: no running tournament (" + _trigger + ")");
                Fail();
                return;
            }

            PopupManager.ShowPopup(PopupNamesType.Tournament, new TournamentPopupData(_trigger, null));
        }
    }
}
