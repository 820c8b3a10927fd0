namespace PirateKings.Framework.Mediators
{
    using System;
    using PirateKings.Framework.DataTypes.Tournaments;
    using PirateKings.Framework.Services;
    using PirateKings.Framework.Signals.Tournaments;
    using PirateKings.Framework.Views;
    using strange.extensions.mediation.impl;

    /// <summary>
    /// The HUD's counter of the running tournament: the player's points and the time left, counting down each
    /// second to the "Ended" state. A tap opens the tournament popup. Without a tournament the counter goes, and
    /// when the claimed tournament gives the HUD's event slot back.
    /// </summary>
    public class TournamentCounterMediator : Mediator
    {
        [Inject]
        public TournamentCounterView View { get; set; }

        [Inject]
        public ITournamentsService TournamentsService { get; set; }

        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        [Inject]
        public PirateKings.Game.Tournaments.ITournamentBundleLoader TournamentBundleLoader { get; set; }

        [Inject]
        public ShowTournamentPopupSignal ShowTournamentPopupSignal { get; set; }

        [Inject]
        public ReturnCrmNavButtonSignal ReturnCrmNavButtonSignal { get; set; }

        private long _remainingSeconds;

        public override void OnRegister()
        {
            base.OnRegister();

            View.Click += OnViewClick;
            ReturnCrmNavButtonSignal.AddListener(OnEventClaimed);
            TournamentsService.GetFirstTournament().Done(OnTournament, OnTournamentError);
        }

        public override void OnRemove()
        {
            View.Click -= OnViewClick;
            ReturnCrmNavButtonSignal.RemoveListener(OnEventClaimed);
            CoroutineService.EachSecond -= OnEachSecond;

            base.OnRemove();
        }

        private void OnTournament(Tournament tournament)
        {
            if (tournament == null)
            {
                DestroyCounter();
                return;
            }

            TournamentBundleLoader.LoadTournamentAssets(tournament.AssetBundleId, tournament.AssetBundleVersion).Done(View.UpdateAssets);
            _remainingSeconds = tournament.RemainingSeconds;
            View.SetInitialState(tournament.CurrentPlayerScore);
            View.Show();
            OnEachSecond();
            CoroutineService.EachSecond += OnEachSecond;
        }

        private void OnTournamentError(Exception e)
        {
            Debugger.Log("TournamentCounterMediator: no tournament: " + e.Message, Debugger.LogLevelType.Error);
            DestroyCounter();
        }

        // a claimed event gave the slot back: the counter goes once its tournament was claimed (not a challenge)
        private void OnEventClaimed()
        {
            if (!TournamentsService.HasTournaments)
            {
                DestroyCounter();
            }
        }

        private void DestroyCounter()
        {
            UnityEngine.Object.Destroy(View.gameObject);
        }

        private void OnEachSecond()
        {
            if (_remainingSeconds <= 0)
            {
                CoroutineService.EachSecond -= OnEachSecond;
                View.SetTournamentFinishedState();
                return;
            }

            View.UpdateTimer(_remainingSeconds);
            _remainingSeconds--;
        }

        private void OnViewClick()
        {
            ShowTournamentPopupSignal.Dispatch(default(TournamentPopupTrigger), false);
        }
    }
}
