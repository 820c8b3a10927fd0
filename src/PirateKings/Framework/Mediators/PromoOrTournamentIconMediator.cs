using System;
using PirateKings.Framework.DataTypes.Challenges;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Tournaments;
using PirateKings.Framework.Views;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// Picks what the HUD's event slot shows: the counter of the player's unclaimed challenge (in its container), and the
    /// running tournament's counter, else the promo nav button. When a claimed event gives the slot back (ReturnCrmNavButtonSignal) with no
    /// tournament running, the promo nav button returns.
    /// </summary>
    public class PromoOrTournamentIconMediator : Mediator
    {
        [Inject]
        public PromoOrTournamentIconView View { get; set; }

        [Inject]
        public IChallengeService ChallengeService { get; set; }

        [Inject]
        public ITournamentsService TournamentsService { get; set; }

        [Inject]
        public ReturnCrmNavButtonSignal ReturnCrmNavButtonSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            ReturnCrmNavButtonSignal.AddListener(OnReturnCrmNavButton);
            ChallengeService.GetChallengeInfo().Done(OnChallengeInfo, OnEventInfoError);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            ReturnCrmNavButtonSignal.RemoveListener(OnReturnCrmNavButton);
        }

        private void OnChallengeInfo(Challenge challenge)
        {
            if (challenge != null && !challenge.IsClaimed)
            {
                View.SetInChallengeMode();
            }
            TournamentsService.GetFirstTournament().Done(OnTournament, OnEventInfoError);
        }

        private void OnTournament(Tournament tournament)
        {
            if (tournament != null)
            {
                View.SetInTournamentsMode();
            }
            else
            {
                View.SetInPromoNavButtonMode();
            }
        }

        private void OnEventInfoError(Exception e)
        {
            Debugger.Log("PromoOrTournamentIconMediator: no challenge or tournament info: " + e.Message, Debugger.LogLevelType.Error);
            View.SetInPromoNavButtonMode();
        }

        private void OnReturnCrmNavButton()
        {
            // the tournament's counter keeps the slot while it runs
            if (!TournamentsService.HasTournaments)
            {
                View.SetInPromoNavButtonModeAfterReturn(true);
            }
        }
    }
}
