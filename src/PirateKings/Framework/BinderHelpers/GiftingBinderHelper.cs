using PirateKings.Framework.Commands.Gifting;
using PirateKings.Framework.Mediators.Gifting;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Views.Gifting;
using PirateKings.Game.Events;
using PirateKings.Managers.Gifting;

namespace PirateKings.Framework.BinderHelpers
{
    /// <summary>
    /// Binds gifting: the gift data (prelogin, loaded by the preloader) and, in the gameplay context, the gifting
    /// manager and event bus, the maties event bus, the gifting signals to their commands and (when the server
    /// enables gifting) the gift indicator's mediator.
    /// </summary>
    public static class GiftingBinderHelper
    {
        public static void BindGiftsFeatureData(BaseMvcsContext context)
        {
            context.InjectionBinder.RegisterCrossContextSingleton<GiftDataManager>();
        }

        public static void UnBindGiftsFeatureData(BaseMvcsContext context)
        {
            context.InjectionBinder.Unbind<GiftDataManager>();
        }

        public static void BindGiftingFeature(BaseMvcsContext context, bool isGiftingEnabled)
        {
            var injectionBinder = context.InjectionBinder;

            injectionBinder.Unbind<IGiftingEventBus>();
            injectionBinder.Bind<IGiftingEventBus>().To<GiftingEventBus>().ToSingleton().CrossContext();
            injectionBinder.Unbind<IFriendsConnectorEventBus>();
            injectionBinder.Bind<IFriendsConnectorEventBus>().To<FriendsConnectorEventBus>().ToSingleton().CrossContext();
            injectionBinder.Unbind<IGiftingManager>();
            injectionBinder.Bind<IGiftingManager>().To<GiftingManager>().ToSingleton().CrossContext();

            // dispatched from other contexts too (popups, the gift screen's context): one instance for every context
            BindCrossContextSignal<ClaimGiftSignal>(context);
            BindCrossContextSignal<OpenGiftingViewSignal>(context);
            BindCrossContextSignal<SendFourthShieldSignal>(context);
            context.CommandBinder.Bind<ClaimGiftSignal>().To<ClaimGiftCommand>();
            context.CommandBinder.Bind<OpenGiftingViewSignal>().To<OpenGiftingViewCommand>();
            context.CommandBinder.Bind<SendFourthShieldSignal>().To<SendFourthShieldCommand>();

            if (isGiftingEnabled)
            {
                context.MediationBinder.Bind<GiftingIndicatorView>().To<GiftingIndicatorMediator>();
            }
        }

        private static void BindCrossContextSignal<T>(BaseMvcsContext context)
        {
            context.InjectionBinder.Unbind<T>();
            context.InjectionBinder.Bind<T>().ToSingleton().CrossContext();
        }
    }
}
