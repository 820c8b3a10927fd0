/*
 * Gives the rest of the game static access to services that live in five Strange injection
 * contexts (bootstrapper, prelogin, gameplay, popup and mini-game launcher) and in one standalone
 * IoC container. Startup code passes each context in through its Set method. Every service
 * property then calls GetInstance on the matching context each time it is read, so nothing is
 * cached here and the context's current binding is returned. A property read before its context is
 * set dereferences a null field and throws; IslandShop is the one property that checks first.
 */
using JellyTools.Ioc;
using JellyTools.Logs;
using PirateKings.CloudAnalytics;
using PirateKings.Framework;
using PirateKings.Framework.Services;
using PirateKings.Input;
using JellyTools.Textures;
using strange.extensions.signal.impl;
using PirateKings.Managers.Caching;
using PirateKings.Managers.Language;
using PirateKings.Facebook;
using PirateKings.Framework.Helpers;
using PirateKings.Framework.Services.Billing;
using PirateKings.Game.AutoSpin;
using PirateKings.Game.Events;
using PirateKings.Game.FastSpin;
using PirateKings.Game.MyPirateAvatar.Controllers;
using PirateKings.Game.MyPirateAvatar.Inventory;
using PirateKings.Game.MyPirateAvatar.Response;
using PirateKings.GUI;
using PirateKings.Game;
using PirateKings.Framework.Signals.MiniGames;
using JellyTools.FacebookConnector.Utils;
using JellyTools.Facebook;
using PirateKings.FX;
using PirateKings.Managers.Gifting;
using PirateKings.Assets.Scripts.Managers;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Managers.IncentiveManager;
using PirateKings.Assets.Scripts.GUI.IslandShop;
using PirateKings.Managers;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.DataTypes;
using TraceUtils;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using JellyTools.Appsflyer;
using PirateKings.Managers.Friends;

namespace JellyTools
{
	public static class JellyServiceLocator
    {
        /// <summary>
        /// Created once in the static constructor and never reassigned, so it can be used before
        /// any context has been set.
        /// </summary>
        public static readonly TraceLogManager TraceLogManager;

		/// <summary>
		/// Each context reference stays null until its Set method runs. The properties read these
		/// fields directly, so a context's setter must be called before any service drawn from it
		/// is requested. Calling the same setter again replaces the context, and later reads
		/// resolve from the new one.
		/// </summary>
		private static IStrangeBaseContext _gameplayStrangeContext;
		private static IStrangeBaseContext _bootstrapperContext;
		private static IStrangeBaseContext _preloginContext;
        private static IStrangeBaseContext _popupContext;
        private static IStrangeBaseContext _miniGameLauncherContext;

		/// <summary>
		/// Runs before the first access to any member, so IocContainer and TraceLogManager exist
		/// even when no context has been set yet.
		/// </summary>
		static JellyServiceLocator()
		{
			IocContainer = new JBIocContainer();
            TraceLogManager = new TraceLogManager();
		}

        /// <summary>
        /// Most service properties follow this pattern: no field is kept here, and the instance
        /// comes from the context's binding on every read. Whether two reads return the same object
        /// therefore depends on how the context bound the type.
        /// </summary>
        public static AudioManager AudioManager
		{
			get { return _gameplayStrangeContext.GetInstance<AudioManager>(); }
		}
		
		public static IPopupManager StrangePopupManager
		{
			get { return _gameplayStrangeContext.GetInstance<IPopupManager>(); } 
		}

		public static IActionPopupManager ActionPopupManager
		{
			get { return _popupContext.GetInstance<IActionPopupManager>(); }
		}

		/// <summary>
		/// The setter is private and assigned only in the static constructor; bindings are added
		/// through Register, as RegisterCloudAnalyticsSender does.
		/// </summary>
		public static IIocContainer IocContainer { get; private set; }

		public static IAutoSpinController AutoSpinController
		{
			get { return _bootstrapperContext.GetInstance<IAutoSpinController>(); }
		}

		public static IFastSpinController FastSpinController
		{
			get { return _bootstrapperContext.GetInstance<IFastSpinController>(); }
		}

		public static ITextureUtils TextureUtils
		{
			get { return _bootstrapperContext.GetInstance<ITextureUtils>(); }
		}

		public static IFileCacheManager FileCacheManager
		{
			get { return _bootstrapperContext.GetInstance<IFileCacheManager>(); }
		}

		public static ILanguageManager LanguageManager
		{
			get { return _bootstrapperContext.GetInstance<ILanguageManager>(); }
		}

		/// <summary>
		/// Resolved from IocContainer rather than a Strange context, so it has a binding only after
		/// RegisterCloudAnalyticsSender has run.
		/// </summary>
		public static ICloudAnalytics CloudAnalytics
		{
			get { return IocContainer.Get<ICloudAnalytics>(); }
		}

		public static IPirateAvatarsInventory PirateAvatarsInventory
		{
			get { return _bootstrapperContext.GetInstance<IPirateAvatarsInventory>(); }
		}

		public static IMyPirateAvatarController PirateAvatarController
		{
			get { return _bootstrapperContext.GetInstance<IMyPirateAvatarController>(); }
		}

		public static IPirateAvatarIconAndFlagDisplayHelper IconAndFlagDisplayHelper
		{
			get { return _bootstrapperContext.GetInstance<IPirateAvatarIconAndFlagDisplayHelper>(); }
		}

        public static IPirateKingsGameplayEventBus GameplayEventBus
		{
			get { return _bootstrapperContext.GetInstance<IPirateKingsGameplayEventBus>(); }
		}

        public static IPirateKingsAnimationsEventBus AnimationsEventBus
        {
            get { return _bootstrapperContext.GetInstance<IPirateKingsAnimationsEventBus>(); }
        }

		public static IPowerupsEventBus PowerupsEventBus
		{
			get { return _gameplayStrangeContext.GetInstance<IPowerupsEventBus>(); }
		}

        public static IPirateKingsConfigurationManager GameConfig
		{
			get { return _bootstrapperContext.GetInstance<IPirateKingsConfigurationManager>(); }
		}

		public static IFriendsConnectorEventBus FriendsConnectorEventBus
		{
			get { return _gameplayStrangeContext.GetInstance<IFriendsConnectorEventBus>(); }
		}

		/// <summary>
		/// A plain stored value, not resolved from a context; it stays null until
		/// RegisterMainMenuTarget is called.
		/// </summary>
		public static IMainMenuInteractionInterface MainMenuInterface { get; private set; }

		public static ICkmClientPirateAvatarResponseHandler PirateAvatarResponseHandler
		{
			get
			{
				return _bootstrapperContext.GetInstance<ICkmClientPirateAvatarResponseHandler>();
			}
		}
		
		public static IStrangeBaseContext GameplayContext
		{
			get
			{
				return _gameplayStrangeContext;
			}
		}

		public static IStrangeBaseContext PreloginContext
		{
			get
			{
				return _preloginContext;
			}
		}

		public static IPirateKingsFacebook PirateKingsFacebook
		{
			get { return _bootstrapperContext.GetInstance<IPirateKingsFacebook>(); }
		}

		/// <summary>
		/// Reads through the GameplayContext property, which returns the same field the other
		/// gameplay lookups use, so the result is the same as reading _gameplayStrangeContext
		/// directly.
		/// </summary>
		public static ILegacyInputManager InputManager { get { return GameplayContext.GetInstance<ILegacyInputManager>(); } }

		public static ErrorReportingManager ErrorReportingManager { get { return _bootstrapperContext.GetInstance<ErrorReportingManager>(); } }

		public static ResourceManager ResourceManager { get { return _bootstrapperContext.GetInstance<ResourceManager>(); } }

		public static UserTrackingManager UserTrackingManager { get { return _bootstrapperContext.GetInstance<UserTrackingManager>(); } }

		public static AndroidInputManager AndroidInput { get { return _bootstrapperContext.GetInstance<AndroidInputManager>(); } }

		public static PreloginManager PreloginManager { get { return _bootstrapperContext.GetInstance<PreloginManager>(); } }

		public static IJellyFacebookSettings JellyFacebookSettings { get { return _bootstrapperContext.GetInstance<IJellyFacebookSettings>(); } }

		public static IAvatarMaterialContainer AvatarMaterials { get { return _bootstrapperContext.GetInstance<IAvatarMaterialContainer>();} }

		public static IIncentiveManager IncentiveManager { get { return _bootstrapperContext.GetInstance<IIncentiveManager>(); } }

		public static ICoroutineService CoroutineService { get { return _bootstrapperContext.GetInstance<ICoroutineService>(); } }

		public static IPirateQuestsManager QuestsManager { get { return _gameplayStrangeContext.GetInstance<IPirateQuestsManager>(); } }

		public static CKMClient CkmClient { get { return _bootstrapperContext.GetInstance<CKMClient>(); } }

		public static LeaderboardDataManager LeaderboardDataManager { get { return _bootstrapperContext.GetInstance<LeaderboardDataManager>(); } }

        /// <summary>
        /// Drawn from the prelogin context rather than the gameplay one, so it needs
        /// SetPreloginContext to have run.
        /// </summary>
        public static IPowerupManager PowerupManager { get { return _preloginContext.GetInstance<IPowerupManager>(); } }

		/// <summary>
		/// This property and the next read the mini-game launcher context, which is set through
		/// SetMiniGameLauncherContext.
		/// </summary>
		public static IMiniGameManager MiniGameManager { get { return _miniGameLauncherContext.GetInstance<IMiniGameManager>(); } }

		public static IMiniGameFxManager MiniGameFxManager { get { return _miniGameLauncherContext.GetInstance<IMiniGameFxManager>(); } }

		public static PowerupFxManager PowerupFxManager { get { return _gameplayStrangeContext.GetInstance<PowerupFxManager>(); } }

		public static GiftDataManager GiftDataManager { get { return _bootstrapperContext.GetInstance<GiftDataManager>(); } }

		public static ISpecialOfferBundleDataManager SpecialOfferBundleBundleDataManager { get { return _bootstrapperContext.GetInstance<ISpecialOfferBundleDataManager>(); } }

		public static IGiftingManager GiftManager { get { return _gameplayStrangeContext.GetInstance<IGiftingManager>(); } }

        public static StealFxManager StealFxManager { get { return _gameplayStrangeContext.GetInstance<StealFxManager>(); } }

		/// <summary>
		/// All three overloads resolve the signal the same way. The extra type parameters only let
		/// callers name signals that carry one or two payload types, so that the Signal&lt;T&gt;
		/// constraint can be met.
		/// </summary>
		public static TSignal GetGameplaySignal<TSignal>() where TSignal : Signal
		{
			return _gameplayStrangeContext.GetInstance<TSignal>();
		}

		public static TSignal GetGameplaySignal<TSignal, T>() where TSignal : Signal<T>
		{
			return _gameplayStrangeContext.GetInstance<TSignal>();
		}

		public static TSignal GetGameplaySignal<TSignal, T1, T2>() where TSignal : Signal<T1,T2> 
		{
			return _gameplayStrangeContext.GetInstance<TSignal>(); 
		}

		public static TSignal GetPreloaderSignal<TSignal>() where TSignal : Signal
		{
			return _preloginContext.GetInstance<TSignal>();
		}

		public static TSignal GetPreloaderSignal<TSignal, T>() where TSignal : Signal<T>
		{
			return _preloginContext.GetInstance<TSignal>();
		}

		/// <summary>
		/// Generic access to anything bound in the bootstrapper context, for services that have no
		/// dedicated property here.
		/// </summary>
		public static TService GetBootstrappedService<TService>()
		{
			return _bootstrapperContext.GetInstance<TService>();
		}
		
		/// <summary>
		/// Same lookup, but it asks for the binding registered under the given name, so one type
		/// can have several bound instances.
		/// </summary>
		public static TService GetBootstrappedService<TService>(object name)
		{
			return _bootstrapperContext.GetInstance<TService>(name);
		}

		public static IPremiumStoreFxManager PremiumStoreFxManager
		{
			get { return _gameplayStrangeContext.GetInstance<IPremiumStoreFxManager>(); } 
		}

		public static IClientSideNotifications ClientSideNotifications
		{
			get { return _bootstrapperContext.GetInstance<IClientSideNotifications>(); } 
		}

		public static WheelSegmentEconomyIcons WheelSegmentIcons
		{
			get
			{
				return _gameplayStrangeContext.GetInstance<WheelSegmentEconomyIcons>();
			}
		}

		public static ITopWoodBar TopWoodBar { get { return _gameplayStrangeContext.GetInstance<ITopWoodBar>(); } }

		public static IAppsflyerManager AppsFlyerManager { get { return _bootstrapperContext.GetInstance<IAppsflyerManager>(); } }

		public static IPromoService PromoService { get { return _preloginContext.GetInstance<IPromoService>(); } }

        public static ShowPromoPopupSignal ShowPromoSignal
		{
            get { return _gameplayStrangeContext.GetInstance<ShowPromoPopupSignal>(); }
		}

        public static IFacebookManager FacebookManager { get { return _bootstrapperContext.GetInstance<IFacebookManager>(); } }

		public static OtherPlayerIslandManager OtherPlayerIslandManager { get { return _gameplayStrangeContext.GetInstance<OtherPlayerIslandManager>(); } }

		public static IFriendsManager FriendsManager { get { return _bootstrapperContext.GetInstance<IFriendsManager>(); } }

        /// <summary>
        /// Unlike the other lookups, this one guards its context. It returns null instead of
        /// throwing when the gameplay context has not been set, so callers must handle a null
        /// result.
        /// </summary>
        public static IslandShop IslandShop
        {
            get
            {
                if(_gameplayStrangeContext == null)
                    return null;

                return _gameplayStrangeContext.GetInstance<IslandShop>();
            }
        }

        public static IPirateKingsButton PirateKingsButton
        {
            get { return _gameplayStrangeContext.GetInstance<IPirateKingsButton>(); }
        }

        public static IWheelBetsController WheelBetsController
        {
            get { return _gameplayStrangeContext.GetInstance<IWheelBetsController>(); }
        }

		public static IPirateKingsShop PirateKingsShop
		{
			get { return _bootstrapperContext.GetInstance<IPirateKingsShop>(); } 
		}

        public static IStrangeBaseContext MiniGameLauncherContext
        {
            get { return _miniGameLauncherContext; }
        }

        /// <summary>
        /// Chooses which ICloudAnalytics implementation IocContainer binds, then initialises it
        /// with the server base address. GameConfig is read from the bootstrapper context, so
        /// SetBootstrapperContext must already have been called.
        /// </summary>
        public static void RegisterCloudAnalyticsSender(string baseServerAddress)
		{
			// The debug implementation is bound only when both the development flag and the saved
			// test-crash flag are true; any other combination binds the regular CloudAnalytics
			// class.
			if (GameConfig.IsDevelopment && SaveManager.IsTestCloudAnalyticsEventCrash)
			{
				IocContainer.Register<ICloudAnalytics, CloudAnalyticsDebug>();
			}
			else
			{
				IocContainer.Register<ICloudAnalytics, PirateKings.CloudAnalytics.CloudAnalytics>();
			}

			// Goes through the CloudAnalytics property, so Initialize runs on whatever instance
			// the container returns for the binding just made.
			CloudAnalytics.Initialize(baseServerAddress);
		}

		/// <summary>
		/// Each Set method only stores the reference. Nothing is resolved or checked here, so a
		/// missing binding shows up later, on the first property read that needs it.
		/// </summary>
		public static void SetGameplayContext(IStrangeBaseContext gameplayContext)
		{
			_gameplayStrangeContext = gameplayContext;
		}

		public static void SetBootstrapperContext(IStrangeBaseContext bootstrapperContext)
		{
			_bootstrapperContext = bootstrapperContext;
		}

		public static void SetPreloginContext(IStrangeBaseContext preloginContext)
		{
			_preloginContext = preloginContext;
		}

        public static void SetPopupContext(IStrangeBaseContext popupContext)
        {
            _popupContext = popupContext;
        }

		public static void SetMiniGameLauncherContext(IStrangeBaseContext miniGamesTeasersContext)
		{
			_miniGameLauncherContext = miniGamesTeasersContext;
		}

		/// <summary>
		/// Stores the reference that MainMenuInterface returns; passing null clears it.
		/// </summary>
		public static void RegisterMainMenuTarget(IMainMenuInteractionInterface mainMenu)
		{
            MainMenuInterface = mainMenu;
        }

		/// <summary>
		/// Uses the MiniGameLauncherContext property, which returns the same field the mini-game
		/// properties read, so it also needs SetMiniGameLauncherContext first.
		/// </summary>
		public static EndMiniGamePickUntilFailSignal EndMiniGamePickUntilFailSignal
		{
			get
			{
				return MiniGameLauncherContext.GetInstance<EndMiniGamePickUntilFailSignal>();
			}
		}

	    /// <summary>
	    /// Replaces the bootstrapper's IPirateKingsFacebook binding with the given cached instance
	    /// while keeping the default profile texture. The texture must be read from the current
	    /// binding before the unbind, because afterwards the old instance can no longer be
	    /// resolved. It is then set on the instance resolved from the new binding.
	    /// </summary>
	    public static void RebindToCachedFacebook(CachedPirateKingsFacebook cachedFacebook)
	    {
            // Save the current default picture
            var defaultFacebookProfile = PirateKingsFacebook.DefaultFacebookProfile;

            // Rebind.
	        var crossContextInjector = _bootstrapperContext.InjectionBinder;
            crossContextInjector.Unbind<IPirateKingsFacebook>();
	        // Registered as a cross-context singleton, so contexts that share this binder resolve
	        // the cached instance as well.
	        crossContextInjector.RegisterCrossContextSingleton<IPirateKingsFacebook, CachedPirateKingsFacebook>(cachedFacebook);

	        // Restore the default picture
	        var instance = crossContextInjector.GetInstance<IPirateKingsFacebook>();
	        instance.SetFacebookDefaultProfileTexture(defaultFacebookProfile);
        }
	}
}
