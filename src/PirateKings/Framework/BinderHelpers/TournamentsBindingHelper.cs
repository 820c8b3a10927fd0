using PirateKings.Framework.Commands.Tournaments;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Tournaments;
using PirateKings.Framework.Views;

namespace PirateKings.Framework.BinderHelpers
{
    /// <summary>
    /// Binds the tournaments feature into the gameplay context: the prize effects of the context view
    /// (also used when a challenge's prizes are claimed), the player's tournaments (loaded here), their counter, the crm popup's
    /// leaderboard button and the claim of a tournament's prizes.
    /// </summary>
    public static class TournamentsBindingHelper
    {
        public static void BindTournamentsFeature(BaseMvcsContext context, TournamentsFxManager tournamentsFxManager)
        {
            context.InjectionBinder.Unbind<ITournamentsFxManager>();
            context.InjectionBinder.Bind<ITournamentsFxManager>().ToValue(tournamentsFxManager).ToSingleton();

            context.InjectionBinder.Unbind<ITournamentsService>();
            context.InjectionBinder.Bind<ITournamentsService>().To<TournamentsService>().ToSingleton().CrossContext();
            context.AddToDisposablesList<ITournamentsService>();

            context.MediationBinder.Bind<TournamentCounterView>().To<TournamentCounterMediator>();

            context.CommandBinder.Bind<OpenTournamentLeaderboardFromCrmPopupSignal>().To<OpenTournamentLeaderboardFromCrmPopupCommand>();
            // the tournament popup (popup context) dispatches the claim signal: one instance for every context
            context.InjectionBinder.Unbind<ClaimTournamentPrizesSignal>();
            context.InjectionBinder.Bind<ClaimTournamentPrizesSignal>().ToSingleton().CrossContext();
            context.CommandBinder.Bind<ClaimTournamentPrizesSignal>().To<ClaimTournamentPrizesCommand>();

            ((TournamentsService)context.InjectionBinder.GetInstance<ITournamentsService>()).Initialize();
        }
    }
}
