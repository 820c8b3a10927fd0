using PirateKings.Framework.Services;

namespace PirateKings.Framework.BinderHelpers
{
    /// <summary>
    /// Binds the tournaments feature into the gameplay context: the prize effects of the context view
    /// (also used when a challenge's prizes are claimed).
    /// </summary>
    public static class TournamentsBindingHelper
    {
        public static void BindTournamentsFeature(BaseMvcsContext context, TournamentsFxManager tournamentsFxManager)
        {
            context.InjectionBinder.Unbind<ITournamentsFxManager>();
            context.InjectionBinder.Bind<ITournamentsFxManager>().ToValue(tournamentsFxManager).ToSingleton();
        }
    }
}
