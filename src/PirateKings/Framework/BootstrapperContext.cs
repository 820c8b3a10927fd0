/*
 * Builds the root injection context as soon as its view constructs it. MapBindings first registers
 * this context with JellyServiceLocator, then binds configuration, services, event buses, the
 * shared signals and the analytics senders, in that order. Almost every binding is marked
 * cross-context, so contexts made later resolve the same single instances instead of creating
 * their own. The only input taken from the view is its optional avatar material container.
 */
using JellyTools;
using JellyTools.Appsflyer;
using JellyTools.Billing;
using JellyTools.Billing.Interfaces;
using JellyTools.Configuration;
using JellyTools.Configuration.Data;
using JellyTools.Configuration.Interfaces;
using JellyTools.ShareGame;
using PirateKings.AnalyticsSenders;
using PirateKings.Assets.Scripts.Framework.Signals.Billing;
using PirateKings.Assets.Scripts.Managers;
using PirateKings.Facebook;
using PirateKings.Framework.Helpers;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Game.Events;
using PirateKings.Game.MyPirateAvatar.Controllers;
using PirateKings.Game.MyPirateAvatar.Inventory;
using PirateKings.Managers.Analytics;
using PirateKings.Managers.Caching;
using PirateKings.Managers.IncentiveManager;
using PirateKings.Managers.Language;

namespace PirateKings.Framework
{
    /// <summary>
    /// The root context: made first, it holds the cross-context bindings every later context sees, and the services
    /// that live for the whole run (configuration, prelogin data, Facebook, language, file cache, event buses, ...).
    /// JellyServiceLocator reads these services from it.
    /// </summary>
    public class BootstrapperContext : BaseMvcsContext
    {
        private readonly BootstrapperContextView _view;

        public BootstrapperContext(BootstrapperContextView view) : base(view, true)
        {
            // Assigned before Start: BindServices reads _view.AvatarMaterials, so the field must
            // be set by the time bindings are mapped.
            _view = view;
            Start();
        }

        protected override void MapBindings()
        {
            // Registered before any binding is added, so the locator already points at this
            // context while the remaining bind steps run.
            JellyServiceLocator.SetBootstrapperContext(this);

            BindConfiguration();
            BindServices();
            BindEventBuses();
            BindSignals();
            BindAnalytics();
        }

        private void BindConfiguration()
        {
            // Bound to the value held by ConfigurationSettings.Instance at mapping time, so every
            // context receives that same data object.
            InjectionBinder.Bind<ConfigurationSettingsData>().ToValue(ConfigurationSettings.Instance.Data).ToSingleton().CrossContext();
            // The generic configuration manager and the game's own one are registered side by side
            // under separate interfaces.
            InjectionBinder.RegisterCrossContextSingleton<IConfigurationManager, ConfigurationManager>();
            InjectionBinder.RegisterCrossContextSingleton<IPirateKingsConfigurationManager, PirateKingsConfigurationManager>();
        }

        private void BindServices()
        {
            // Each service here is a cross-context singleton: one instance for the whole run,
            // shared by all later contexts.
            InjectionBinder.RegisterCrossContextSingleton<ICoroutineService, CoroutineService>();
            InjectionBinder.RegisterCrossContextSingleton<PreloginManager>();
            InjectionBinder.RegisterCrossContextSingleton<ErrorReportingManager>();
            InjectionBinder.RegisterCrossContextSingleton<IFileCacheManager, FileCacheManager>();
            InjectionBinder.RegisterCrossContextSingleton<ILanguageManager, LanguageManager>();
            InjectionBinder.RegisterCrossContextSingleton<ResourceManager>();
            InjectionBinder.RegisterCrossContextSingleton<LeaderboardDataManager>();
            InjectionBinder.RegisterCrossContextSingleton<UserTrackingManager>();
            InjectionBinder.RegisterCrossContextSingleton<AndroidInputManager>();
            InjectionBinder.RegisterCrossContextSingleton<IPirateKingsFacebook, PirateKingsFacebook>();
            InjectionBinder.RegisterCrossContextSingleton<IShareGameManager, ShareGameManager>();
            InjectionBinder.RegisterCrossContextSingleton<IIncentiveManager, IncentiveManager>();
            InjectionBinder.RegisterCrossContextSingleton<IAppsflyerManager, AppsflyerManager>();
            InjectionBinder.RegisterCrossContextSingleton<ISpecialOfferBundleDataManager, SpecialOfferBundleDataManager>();
            InjectionBinder.RegisterCrossContextSingleton<IClientSideNotifications, ClientSideNotifications>();
            InjectionBinder.RegisterCrossContextSingleton<IBillingManager, BillingManager>();
            InjectionBinder.RegisterCrossContextSingleton<IPirateAvatarsInventory, PirateAvatarsInventory>();
            InjectionBinder.RegisterCrossContextSingleton<IMyPirateAvatarController, MyPirateAvatarController>();

            // AvatarMaterials is an inspector field that may be left unassigned; in that case
            // IAvatarMaterialContainer is simply not bound.
            if (_view.AvatarMaterials != null)
            {
                // This overload is given the view's own container as its argument.
                InjectionBinder.RegisterCrossContextSingleton<IAvatarMaterialContainer, AvatarMaterialContainer>(_view.AvatarMaterials);
            }
        }

        private void BindEventBuses()
        {
            // The gameplay and animations event buses are shared across contexts, so events raised
            // in one context reach listeners in another.
            InjectionBinder.RegisterCrossContextSingleton<IPirateKingsGameplayEventBus, PirateKingsGameplayEventBus>();
            InjectionBinder.RegisterCrossContextSingleton<IPirateKingsAnimationsEventBus, PirateKingsAnimationsEventBus>();
        }

        /// <summary>
        /// The signals every context's popups and purchases go through: one instance for all.
        /// </summary>
        private void BindSignals()
        {
            // Bound with ToSingleton and no To<>, so the signal type itself is instantiated once;
            // with CrossContext, a dispatch from any context reaches listeners in every context.
            InjectionBinder.Bind<ShowPopupSignal>().ToSingleton().CrossContext();
            InjectionBinder.Bind<PopupClosedSignal>().ToSingleton().CrossContext();
            InjectionBinder.Bind<ClosePopupRequestSignal>().ToSingleton().CrossContext();
            InjectionBinder.Bind<ShowLoaderSignal>().ToSingleton().CrossContext();
            InjectionBinder.Bind<ShowBackgroundSignal>().ToSingleton().CrossContext();
            InjectionBinder.Bind<HideBackgroundSignal>().ToSingleton().CrossContext();
            InjectionBinder.Bind<BackgroundClickedSignal>().ToSingleton().CrossContext();
            InjectionBinder.Bind<ShowTextMessageSignal>().ToSingleton().CrossContext();
            InjectionBinder.Bind<BuyProductSignal>().ToSingleton().CrossContext();
            // Written with its full name rather than through a using directive for its namespace,
            // whose last part is System.
            InjectionBinder.Bind<PirateKings.Framework.Signals.System.CloseApplicationSignal>().ToSingleton().CrossContext();
            InjectionBinder.Bind<ShowPromoPopupSignal>().ToSingleton().CrossContext();
            InjectionBinder.Bind<PromoPopupButtonClickSignal>().ToSingleton().CrossContext();
        }

        /// <summary>
        /// The analytics senders by kind: JDP (the Mixpanel protocol: events and people) and SQS.
        /// </summary>
        private void BindAnalytics()
        {
            // Both senders are bound under the same interface and told apart only by name, so an
            // injection must give AnalyticsSenderType.Jdp or AnalyticsSenderType.Sqs to select
            // one.
            InjectionBinder.Bind<IAnalyticsSender>().To<MixPanelSender>().ToName(AnalyticsSenderType.Jdp).ToSingleton().CrossContext();
            InjectionBinder.Bind<IAnalyticsSender>().To<SQSAnalyticsSender>().ToName(AnalyticsSenderType.Sqs).ToSingleton().CrossContext();
        }
    }
}
