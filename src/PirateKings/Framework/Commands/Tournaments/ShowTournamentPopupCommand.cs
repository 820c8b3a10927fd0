using JellyTools;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Services;
using PirateKings.Game.Tournaments;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.Tournaments
{
    /// <summary>
    /// Opens the tournament popup, dressed from the tournament's visual bundle, when the player has a running tournament
    /// (the tournaments service of the gameplay context); fails otherwise.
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

        [Inject]
        public ITournamentBundleLoader TournamentBundleLoader { get; set; }

        public override void Execute()
        {
            var tournamentsService = JellyServiceLocator.GameplayContext.GetInstance<ITournamentsService>();
            if (tournamentsService == null || !tournamentsService.IsInitialized || !tournamentsService.HasTournaments)
            {
                Debugger.Log("ShowTournamentPopupCommand: no running tournament (" + _trigger + ")");
                Fail();
                return;
            }

            // the popup is dressed from the tournament's bundle (without one it shows undressed)
            Retain();
            tournamentsService.GetFirstTournament()
                .Then(tournament => TournamentBundleLoader.LoadTournamentAssets(tournament.AssetBundleId, tournament.AssetBundleVersion))
                .Done(visualData =>
                {
                    PopupManager.ShowPopup(PopupNamesType.Tournament, new TournamentPopupData(_trigger, visualData));
                    Release();
                }, e => Fail());
        }
    }
}
