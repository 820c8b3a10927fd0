using PirateKings.Assets.Scripts.Framework.Commands.Challenges;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Challenges;
using PirateKings.Framework.Views;
using PirateKings.Game.Challenges;

namespace PirateKings.Framework.BinderHelpers
{
    /// <summary>
    /// Binds the challenges feature: the bundle loader (prelogin, kept across relogins by the prelogin context),
    /// and in the gameplay context the challenge service and points sync (both started here), the counter's
    /// mediator and the challenge signals to their commands.
    /// </summary>
    public static class ChallengesBindingHelper
    {
        public static void BindChallengesBundleLoader(BaseMvcsContext context)
        {
            context.InjectionBinder.Unbind<IChallengeBundleLoader>();
            context.InjectionBinder.RegisterCrossContextSingleton<IChallengeBundleLoader, ChallengeBundleLoader>();
            context.AddToDisposablesList<IChallengeBundleLoader>();
        }

        public static void BindChallengesFeature(BaseMvcsContext context)
        {
            var injectionBinder = context.InjectionBinder;

            injectionBinder.Unbind<IChallengeService>();
            injectionBinder.Bind<IChallengeService>().To<ChallengeService>().ToSingleton().CrossContext();
            context.AddToDisposablesList<IChallengeService>();

            injectionBinder.Bind<ConsumeChallengePointsSignal>().ToSingleton();
            injectionBinder.Bind<IChallengePointsSyncService>().To<ChallengePointsSyncService>().ToSingleton();
            context.AddToDisposablesList<IChallengePointsSyncService>();

            context.MediationBinder.Bind<ChallengeCounterView>().To<ChallengeCounterMediator>();

            // the challenge popups (popup context) dispatch the claim signal: one instance for every context
            injectionBinder.Unbind<ClaimChallengePrizesSignal>();
            injectionBinder.Bind<ClaimChallengePrizesSignal>().ToSingleton().CrossContext();
            context.CommandBinder.Bind<ClaimChallengePrizesSignal>().To<ClaimChallengePrizesCommand>();
            context.CommandBinder.Bind<ShowChallengePopupSignal>().To<ShowChallengePopupCommand>();

            injectionBinder.GetInstance<IChallengeService>().Initialize();
            injectionBinder.GetInstance<IChallengePointsSyncService>().Initialize();
        }
    }
}
