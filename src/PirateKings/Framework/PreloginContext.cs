/*
 * Builds the context that runs before login. It registers itself with JellyServiceLocator, clears
 * the stored login response, and removes existing bindings for the shared services. It then binds
 * server communication, power-ups, friends, promos, gifting, tournaments, the shop and challenges,
 * mostly as cross-context singletons. Binding creates and initializes the CKMClient at once.
 * Launch then dispatches InitBillingSignal, which runs billing initialization and then shop
 * initialization.
 */
using UnityEngine;
using JellyTools;
using JellyTools.Config;
using PirateKings.Framework.Controllers;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.UserData;
using PirateKings.Framework.Controllers.FeatureUnlocked;
using PirateKings.Framework.Models.FeatureUnlocked;
using PirateKings.Framework.BinderHelpers;
using PirateKings.Framework.Models.Friends;
using PirateKings.Framework.WheelsGame;
using strange.extensions.context.impl;
using strange.extensions.context.api;
using Assets.Scripts.Web_Service;
using PirateKings.Managers.Friends;
using PirateKings.Game.Tournaments;
using PirateKings.Framework.Services.Billing;
using PirateKings.Assets.Scripts.Framework.Signals.Billing;
using PirateKings.Assets.Scripts.Framework.Commands.Billing;
using PirateKings.Framework.Signals.Attribution;
using PirateKings.Assets.Scripts.Framework.Signals.FrameworkServices;
using PirateKings.Assets.Scripts.Framework.Commands.Attribution;
using PirateKings.Framework.Services.Byteplus;
using PirateKings.Framework.Signals.Attribution;
using PirateKings.Assets.Scripts.Framework.Contexts.BinderHelpers;

namespace PirateKings.Framework
{
	/// <summary>
	/// The Pirate Kings main context that starts the game flow for the 
	/// game, game view elements, and extended Web Services Game Model.
	/// </summary>
	public class PreloginContext : BaseMvcsContext
	{

		public PreloginContext (MonoBehaviour view) : base (view)
		{
		}

		protected override void MapBindings ()
		{
			// After this, anything reading the static login response sees null until a new
			// response is stored.
			JellyServiceLocator.SetPreloginContext (this);
			LoginResponseContainer.LoginResponse = null;

			// Each type is unbound first, so the registrations below replace any existing binding
			// for it; this call has to stay ahead of them.
			Unbind ();
			BindSignals ();
			BindCommands ();
			BindCkmClient ();
			BindPowerupsManager ();

			injectionBinder.RegisterCrossContextSingleton<IFriendsManager, FriendsManager>();
			injectionBinder.RegisterCrossContextSingleton<IPromoService, PromoService> ();
			GiftingBinderHelper.BindGiftsFeatureData(this);
			// The disposables list receives IFriendsManager, ITournamentBundleLoader,
			// IPowerupManager, CKMClient and ServerCommunicator; the promo service and shop are
			// not added here.
			this.AddToDisposablesList<IFriendsManager>();

			injectionBinder.RegisterCrossContextSingleton<ITournamentBundleLoader, TournamentBundleLoader>();

			injectionBinder.RegisterCrossContextSingleton<IPirateKingsShop, PirateKingsShop>();
			this.AddToDisposablesList<ITournamentBundleLoader>();

			ChallengesBindingHelper.BindChallengesBundleLoader (this);
		}

		private void BindPowerupsManager(){
			injectionBinder.Bind<IPowerupManager>().To<PowerupManager>().CrossContext().ToSingleton();
			this.AddToDisposablesList<IPowerupManager>();
		}

		private void Unbind ()
		{
			injectionBinder.Unbind<CKMClient> ();
			injectionBinder.Unbind<ServerCommunicator> ();
			injectionBinder.Unbind<ITournamentBundleLoader> ();
			injectionBinder.Unbind<IFriendsManager> ();
			injectionBinder.Unbind<IPromoService> ();
			injectionBinder.Unbind<IPirateKingsShop> ();
			injectionBinder.Unbind<IPowerupManager>();
			GiftingBinderHelper.UnBindGiftsFeatureData(this);
		}

		/// <summary>
		/// Billing starts only after the base launch, so the commands bound in BindCommands are in
		/// place when the signal is dispatched.
		/// </summary>
		public override void Launch ()
		{
			base.Launch ();
			InitBilling ();
		}

		// GameManager dispatches SendAttributionDataSignal through this context after the preloader scene is gone:
		// its commands stay bound when its view goes
		public override void OnRemove ()
		{
		}

		private void BindSignals ()
		{
			injectionBinder.Bind<SendAttributionDataSignal> ().ToSingleton ();
		}

		private void BindCommands ()
		{
			// InSequence runs InitPirateKingsShopCommand only after InitBillingCommand has
			// finished.
			commandBinder.Bind<InitBillingSignal> ()
				.InSequence ()
				.To<InitBillingCommand> ()
				.To<InitPirateKingsShopCommand> ();
			commandBinder.Bind<SendAttributionDataSignal> ().To<SendAttributionDataCommand> ();
		}

		private void BindCkmClient ()
		{
			// The server address is read from the game config; the communicator's numeric settings
			// are passed as literals.
			string address = JellyServiceLocator.GameConfig.PirateKingsServerAddress;
			var communicator = new SimpleRetryCommunicator (2, address, 1.5f, 5f);

			injectionBinder.RegisterCrossContextSingleton<ServerCommunicator> (communicator);
			injectionBinder.RegisterCrossContextSingleton<CKMClient>();

			// Resolving the client right after registering it creates the singleton now, so
			// Initialize runs during binding rather than on first injection.
			CKMClient client = injectionBinder.GetInstance<CKMClient>();
			client.Initialize();
			this.AddToDisposablesList<CKMClient> ();
			this.AddToDisposablesList<ServerCommunicator> ();
		}

		private void InitBilling ()
		{
			// Resolves the signal from this context's injector; dispatching it starts the billing
			// command sequence bound above.
			InitBillingSignal initBillingSignal = GetInstance<InitBillingSignal> ();
			initBillingSignal.Dispatch ();
		}
	}
}
