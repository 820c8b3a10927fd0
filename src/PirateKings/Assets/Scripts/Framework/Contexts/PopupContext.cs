/*
 * Builds the injection and mediation setup for the popup layer. When the context starts,
 * MapBindings registers the context with JellyServiceLocator, replaces the two popup manager
 * bindings with versions shared across contexts, and binds each popup view type to its mediator.
 * The action popup manager is not built by the injector but taken from the PopupContextView that
 * constructed this context, so that view's reference must be set before the context starts.
 * Through CrossContext, other contexts that share the cross-context injector resolve IPopupManager
 * and IActionPopupManager to the instances bound here.
 */
using UnityEngine;
using PirateKings;
using PirateKings.Framework.Signals;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Services;
using PirateKings.Framework.Contexts.Views;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using PirateKings.Assets.Scripts.Framework.Signals;
using PirateKings.Assets.Scripts.Framework.Mediators.Popups;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Assets.Scripts.Framework.Mediators;
using PirateKings.Assets.Scripts.Framework.Signals;
using PirateKings.Assets.Scripts.Framework.Mediators.Popups;

namespace PirateKings.Assets.Scripts.Framework.Contexts
{
	public class PopupContext : BaseMvcsContext
    {
        /// <summary>
        /// The view passed to the constructor; MapBindings reads its ActionPopupManager field.
        /// </summary>
        private PopupContextView _view;

        /// <summary>
        /// PopupContextView calls Start on the context only after construction, so _view is already
        /// assigned when the bindings read it.
        /// </summary>
        public PopupContext(PopupContextView view) : base(view, false)
        {
            _view = view;
        }


        protected override void MapBindings()
        {
			// Registers this context with the service locator before any binding is made.
			JellyTools.JellyServiceLocator.SetPopupContext(this);

			//remove core implementation in order to replace
			injectionBinder.Unbind<IActionPopupManager>();
			injectionBinder.Unbind<IPopupManager>();
			// ToValue binds the component instance held by the scene view rather than a new
			// object, so every injection of IActionPopupManager receives that same component.
			injectionBinder.Bind<IActionPopupManager>().ToValue(_view.ActionPopupManager).ToSingleton().CrossContext();
			// PopupManager, by contrast, is built by the injector once, on first request, and then
			// reused.
			injectionBinder.Bind<IPopupManager>().To<PopupManager>().ToSingleton().CrossContext();
			// Each mediation binding makes Strange attach the mediator to any instance of the view
			// type that registers under this context, so a popup prefab needs only its view
			// component to be driven.
			MediationBinder.Bind<PirateKings.Framework.Views.PopupManagerView>().To<PirateKings.Framework.Views.PopupManagerMediator>();
			MediationBinder.Bind<FreeChestPopupView>().To<FreeChestPopupMediator>();
			MediationBinder.Bind<PirateKings.Framework.Views.FriendsConnect.RemoveFriendPopupView>().To<PirateKings.Framework.Mediators.FriendsConnect.RemoveFriendPopupMediator>();
			MediationBinder.Bind<PirateKings.Framework.Views.AutoSpinTutorialPopupView>().To<PirateKings.Framework.Mediators.AutoSpinTutorialPopupMediator>();
			MediationBinder.Bind<PirateKings.Framework.Views.AvatarEnterNamePopupView>().To<PirateKings.Framework.Mediators.AvatarEnterNamePopupMediator>();
			MediationBinder.Bind<PirateKings.Framework.Views.CreditsPopupView>().To<PirateKings.Framework.Mediators.CreditsPopupMediator>();
			MediationBinder.Bind<PirateKings.Framework.Views.ExitApplicationPopupView>().To<PirateKings.Framework.Mediators.ExitApplicationPopupMediator>();
			MediationBinder.Bind<Framework.Views.Popups.FacebookDisconnectPopupView>().To<Mediators.Popups.FacebookDisconnectPopupMediator>();
			MediationBinder.Bind<Framework.Views.Popups.InsertFriendCodePopupView>().To<Mediators.Popups.InsertFriendCodePopupMediator>();
			MediationBinder.Bind<Framework.Views.Popups.InviteMatiesPopupView>().To<Mediators.Popups.InviteMatiesPopupMediator>();
			MediationBinder.Bind<PirateKings.Framework.Views.NewWheelBetMultiplierPopupView>().To<PirateKings.Framework.Mediators.NewWheelBetMultiplierPopupMediator>();
			MediationBinder.Bind<NoFreeChestVideoPopupView>().To<NoFreeChestVideoPopupMediator>();
			MediationBinder.Bind<PirateKings.Framework.Views.OutOfCashTheftPopupView>().To<PirateKings.Framework.Mediators.OutOfCashTheftPopupMediator>();
			MediationBinder.Bind<PirateKings.Framework.Views.PromoPopupView>().To<PirateKings.Framework.Mediators.PromoPopupMediator>();
			MediationBinder.Bind<Framework.Views.Popups.SendShieldToFriendView>().To<Mediators.Popups.SendShieldToFriendMediator>();
			MediationBinder.Bind<PirateKings.Framework.Views.TournamentPopupView>().To<PirateKings.Framework.Mediators.TournamentPopupMediator>();
			MediationBinder.Bind<Framework.Views.Popups.TriggeredPromoPopupView>().To<Mediators.Popups.TriggeredPromoPopupMediator>();
			MediationBinder.Bind<PirateKings.Framework.Views.TutorialEndPopupView>().To<PirateKings.Framework.Mediators.TutorialEndPopupMediator>();
			MediationBinder.Bind<Framework.Views.Popups.UpsalePopupView>().To<Mediators.Popups.UpsalePopupMediator>();
			MediationBinder.Bind<Framework.Views.Popups.WatchVideoPopupView>().To<Mediators.Popups.WatchVideoPopupMediator>();
			mediationBinder.Bind<Framework.Views.Challenges.GenericChallengePopupView>().To<PirateKings.Framework.Mediators.GenericChallengePopupMediator>();
			mediationBinder.Bind<Framework.Views.Challenges.GenericChallengeResultsPopupView>().To<Mediators.Popups.GenericChallengeResultsPopupMediator>();
			mediationBinder.Bind<Framework.Views.Challenges.RaffleChallengePopupView>().To<PirateKings.Framework.Mediators.RaffleChallengePopupMediator>();
			// PowerupContext has its own bindings for power-up store views; a view is mediated by
			// the context it registers under.
			MediationBinder.Bind<PowerupStoreView>().To<PirateKings.Framework.Mediators.PowerupStoreMediator>();
			MediationBinder.Bind<Assets.Scripts.Framework.Views.Powerups.PowerupStoreItemView>().To<Mediators.Powerups.PowerupStoreItemMediator>();
			MediationBinder.Bind<AddMatiesView>().To<AddMatiesMediator>();
		}
    }
}
