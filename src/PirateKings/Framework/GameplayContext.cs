/*
 * Configures the dependency-injection context for the main gameplay scene. MapBindings first hands
 * this context to JellyServiceLocator, then binds view-to-mediator pairs, services and signals,
 * maps signals to commands, and lets feature helpers add power-ups, tournaments, challenges,
 * gifting and pirate quests. Most service instances come from fields of the GameplayContextView or
 * from singleton holders; several keys are unbound and rebound cross-context so other contexts
 * resolve the objects created here. Wheel bets, power-ups, gifting and the fourth-shield mediator
 * read LoginResponseContainer.LoginResponse, so the login response must already be stored when
 * bindings are mapped. addCoreComponents swaps in a signal-aware command binder, which the
 * signal-to-command mappings depend on.
 */
using Spine;
using System.Security.Cryptography;
using UnityEngine.UI;
using Assets.Scripts.Framework.Models.Inventory;
using Facebook.Unity;
using FacebookGraph;
using gameui;
using JellyTools;
using Ixlarel.Assets;
using Ixlarel.Assets.SubpackageSystem;
using PirateKings;
using PirateKings.Assets.Scripts.Framework;
using PirateKings.Assets.Scripts.Framework.Models.Chests;
using PirateKings.Assets.Scripts.Framework.Models.Config;
using PirateKings.Assets.Scripts.Framework.Models.Gifting;
using PirateKings.Assets.Scripts.Framework.Models.Leaderboard;
using PirateKings.Assets.Scripts.Framework.Models.Powerups;
using PirateKings.Assets.Scripts.Framework.Models.Promotions;
using PirateKings.Assets.Scripts.Framework.Models.Purchase;
using PirateKings.Assets.Scripts.Framework.Models.Rewards;
using PirateKings.Assets.Scripts.Framework.Models.Tournaments.Tokens;
using PirateKings.Assets.Scripts.Framework.Models.Rewards.Temporary_Reward;
using PirateKings.Assets.Scripts.Framework.Services.MiniGames.Easter;
using PirateKings.Assets.Scripts.Framework.Signals.ChestsManager;
using PirateKings.Framework;
using PirateKings.Framework.BinderHelpers;
using PirateKings.Framework.Commands.ChestsManager;
using PirateKings.Framework.Commands.FriendsConnector;
using PirateKings.Framework.Commands.Powerups;
using PirateKings.Framework.Commands.Tournaments;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.DataTypes.ShareData;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Mediators.Chests;
using PirateKings.Framework.Mediators.FriendsConnect;
using PirateKings.Framework.Mediators.IncentiveVideo;
using PirateKings.Framework.Mediators.MiniGames;
using PirateKings.Framework.Models;
using PirateKings.Framework.Models.Leaderboard;
using PirateKings.Framework.Models.PlayerModels.PirateModels;
using PirateKings.Framework.Models.Powerups;
using PirateKings.Framework.Models.Tournaments;
using PirateKings.Framework.Models.Tutorial;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals;
using PirateKings.Framework.Signals.Challenges;
using PirateKings.Framework.Signals.MiniGames;
using PirateKings.Framework.Signals.Scramble;
using PirateKings.Framework.SocialWrap;
using PirateKings.Framework.Views;
using PirateKings.Framework.Views.Popups;
using RSG;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.framework.api;
using UnityEngine.Events;
using Assets.Scripts.Framework.Commands.LeagueConfiguration;
using Assets.Scripts.Framework.Services.Models;
using Assets.Scripts.Framework.Signals.Billing;
using PirateKings.Assets.Scripts.Framework.Commands.Billing;
using PirateKings.Assets.Scripts.Framework.Commands.Challenges;
using PirateKings.Assets.Scripts.Framework.Commands.Chests;
using PirateKings.Assets.Scripts.Framework.Commands.Gameplay;
using PirateKings.Assets.Scripts.Framework.Commands.Incentives;
using PirateKings.Assets.Scripts.Framework.Commands.LadderRewards;
using PirateKings.Assets.Scripts.Framework.Commands.MenuAssets;
using PirateKings.Assets.Scripts.Framework.Commands.MiniGames;
using PirateKings.Assets.Scripts.Framework.Commands.OtherPlayerIsland;
using PirateKings.Assets.Scripts.Framework.Commands.Popups;
using PirateKings.Assets.Scripts.Framework.Commands.PremiumStore;
using PirateKings.Assets.Scripts.Framework.Commands.PVP;
using PirateKings.Assets.Scripts.Framework.Commands.Skin;
using PirateKings.Assets.Scripts.Framework.Commands.TemporaryReward;
using PirateKings.Assets.Scripts.Framework.Commands.Tornaments;
using PirateKings.Assets.Scripts.Framework.Commands.Tutorial;
using PirateKings.Assets.Scripts.Framework.Controls;
using PirateKings.Assets.Scripts.Framework.Enums;
using PirateKings.Assets.Scripts.Framework.Mediators.Indicators;
using PirateKings.Assets.Scripts.Framework.Mediators.Leaderboard;
using PirateKings.Assets.Scripts.Framework.Mediators.Minigame.MGAP_3Chests;
using PirateKings.Assets.Scripts.Framework.Mediators.MiniGames.MGRS;
using PirateKings.Assets.Scripts.Framework.Mediators.NavButtons;
using PirateKings.Assets.Scripts.Framework.Mediators.Notifications;
using PirateKings.Assets.Scripts.Framework.Mediators.Player;
using PirateKings.Assets.Scripts.Framework.Mediators.PremiumStore;
using PirateKings.Assets.Scripts.Framework.Mediators.Tournaments.FillEventManager;
using PirateKings.Assets.Scripts.Framework.Models.PlayerModels;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Assets.Scripts.Framework.Services.Decorator.Old;
using PirateKings.Assets.Scripts.Framework.Services.MiniGames.AdventureCalendar;
using PirateKings.Assets.Scripts.Framework.Signals;
using PirateKings.Assets.Scripts.Framework.Signals.Gameplay;
using PirateKings.Assets.Scripts.Framework.Signals.Gameplay.Attack;
using PirateKings.Assets.Scripts.Framework.Signals.Gameplay.Islands;
using PirateKings.Assets.Scripts.Framework.Signals.Gameplay.Sprint;
using PirateKings.Assets.Scripts.Framework.Signals.LadderRewards;
using PirateKings.Assets.Scripts.Framework.Signals.Leaderboard;
using PirateKings.Assets.Scripts.Framework.Signals.Login;
using PirateKings.Assets.Scripts.Framework.Signals.MenuAssets;
using PirateKings.Assets.Scripts.Framework.Signals.Minigames;
using PirateKings.Assets.Scripts.Framework.Signals.MiniGames.EasterEggHunt;
using PirateKings.Assets.Scripts.Framework.Signals.MiniGames.LootMiningAdventure;
using PirateKings.Assets.Scripts.Framework.Signals.PremiumStore;
using PirateKings.Assets.Scripts.Framework.Signals.PVP;
using PirateKings.Assets.Scripts.Framework.Signals.Skin;
using PirateKings.Assets.Scripts.Framework.Signals.SkullBased;
using PirateKings.Assets.Scripts.Framework.Signals.SpecialWheel;
using PirateKings.Assets.Scripts.Framework.Signals.StartPack;
using PirateKings.Assets.Scripts.Framework.Views.EasterEggHunt;
using PirateKings.Assets.Scripts.Framework.Views.Leaderboard;
using PirateKings.Assets.Scripts.Framework.Views.NavButtons;
using PirateKings.Assets.Scripts.Framework.Views.PremiumStore;
using PirateKings.Assets.Scripts.Framework.Views.Tournaments.FillEventManager;
using PirateKings.Input;
using PirateKings.Server;
using PirateKings.Services;
using PirateKingsConfigurationEditor;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using DG.Tweening;
using PirateKings.Assets.Scripts.Framework.Views.AdventureCalendar;
using PirateKings.Assets.Scripts.Framework.Views.ChestsExpanded;
using PirateKings.Assets.Scripts.Framework.Views.HudPopups;
using PirateKings.Assets.Scripts.Framework.Views.HudPopups.UlimitedSpins;
using PirateKings.Assets.Scripts.Framework.Views.Minigame.MGAP_3Chests;
using PirateKings.Assets.Scripts.Framework.Views.MiniGames.LootMiningAdventure;
using PirateKings.Assets.Scripts.Framework.Views.Notification;
using PirateKings.Assets.Scripts.Framework.Views.PiracyScrambler;
using PirateKings.Assets.Scripts.Framework.Views.Player;
using PirateKings.Assets.Scripts.Framework.Views.Powerups;
using PirateKings.Assets.Scripts.Framework.Views.SemiStart;
using PirateKings.Assets.Scripts.Framework.Views.Stickers;
using PirateKings.Assets.Scripts.Framework.Views.ThanksToFriend;
using PirateKings.Assets.Scripts.Framework.Views.TwoShieldsGIft;
using PirateKings.Assets.Scripts.Framework.Views.WheelBets;
using PirateKings.FX;
using PirateKings.Framework.Services.MiniGames;
using PirateKings.Framework.Signals.Boosters;
using PirateKings.Framework.Signals.Daily;
using PirateKings.Framework.Signals.Minigames;
using PirateKings.Framework.Signals.PromotionalFilmSignals;
using PirateKings.Framework.Signals.Tournaments;
using PirateKings.Framework.Views.Indicators;
using PirateKings.Framework.Views.Popups.PromoPopup;
using PirateKings.GUI;
using PirateKings.GUI.Popups;
using PirateKings.GUI.Popups.WheelView;
using PirateKings.SettingsController;
using PirateKings.LoadingScreen;
using PirateKings.Assets.Scripts.GUI.IslandShop;
using PirateKings.Assets.Scripts.Framework.Views.Tutorial;
using Spine.Unity.Examples;
using PirateKings.Assets.Scripts.Framework.Views.Chests;
using PirateKings.Framework.Signals.MiniGames.PickUntilFail;
using PirateKings.Assets.Scripts.Framework.Signals.Attack;
using PirateKings.Assets.Scripts.Framework.Enums.QuestAndChallenges;
using PirateKings.Assets.Scripts.Framework.Models.BackendMessages;
using PirateKings.Assets.Scripts.Framework.Models.ChallengesModel;
using PirateKings.Assets.Scripts.Framework.Models.Gifting.Backend_Messages;
using PirateKings.Assets.Scripts.Framework.Models.Leaderboard.LadderRewards.Backend_Messages;
using PirateKings.Assets.Scripts.Framework.Models.PirateQuests.DataTypes;
using PirateKings.Assets.Scripts.Framework.Models.Rewards.Chest;
using PirateKings.Assets.Scripts.Framework.Services.Minigames.LootMiningAdventure;
using PirateKings.Assets.Scripts.Framework.Signals.Incentive;
using PirateKings.Assets.Scripts.Framework.Signals.Minigames.LootMiningAdventure;
using PirateKings.Assets.Scripts.Framework.Services.MiniGames.LootMiningAdventure;
using PirateKings.Assets.Scripts.Framework.Signals.MiniGames.PickUntilFail;
using PirateKings.Framework.Views.IncentiveVideo;
using PirateKings.Framework.Views.MiniGames;
using PirateKings.Manager;
using PirateKings.Assets.Scripts.Framework.Views.ChestsExpanded.Backend_Messages;
using SimpleRequests;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Assets.Scripts.Framework.Views.TopWoodBar;
using PirateKings.Assets.Scripts.Managers;
using PirateKings.Assets.Scripts.Framework.Contexts.BinderHelpers;
using PirateKings.Framework.Mediators.Indicators;
using PirateKings.Framework.Views.FriendsConnect;
using PirateKings.Framework.Views.FriendsConnector;
using PirateKings.Framework.Mediators.FriendsConnector;
using PirateKings.Framework.Views.Player;
using PirateKings.Assets.Scripts.Framework.Mediators.Powerups;
using PirateKings.Framework.Signals.ShareGame;
using PirateKings.Framework.Commands.ShareGame;
using PirateKings.Framework.Signals.Gameplay.Wheel;
using PirateKings.Framework.Signals.System;
using PirateKings.Framework.Commands.Popups;
using PirateKings.Assets.Scripts.Framework.Commands.Tournaments;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Signals.IncentiveReward;
using PirateKings.Framework.Commands.IncentiveReward;
using PirateKings.Assets.Scripts.Framework.Signals.FriendsConnect;
using PirateKings.Assets.Scripts.Framework.Commands.FriendsConnect;
using PirateKings.Framework.Signals.Tutorial;
using PirateKings.Assets.Scripts.Framework.Signals.Billing;
using PirateKings.Assets.Scripts.Framework.Commands.Attack;

namespace PirateKings.Framework
{
  public class GameplayContext : BaseMvcsContext
  {

    /// <summary>
    /// Taken from the view at construction and bound as a singleton in BindServices, so injected
    /// code gets this exact configuration object.
    /// </summary>
    PirateKingsClientInputManagerConfiguration _inputManagerConfig;
    /// <summary>
    /// Scene view whose serialized references supply most of the instance bindings; it is read
    /// throughout MapBindings, not only here.
    /// </summary>
    private GameplayContextView _view;    
    /// <summary>
    /// The base constructor runs before these two assignments, so the bindings that read _view and
    /// _inputManagerConfig must be mapped after construction, never from inside the base
    /// constructor.
    /// </summary>
    public GameplayContext(GameplayContextView view) : base(view, false)
    {
      _inputManagerConfig = view.InputManagerConfig;
      _view = view;
    }

    /// <summary>
    /// Mediators, services and signals are bound before the feature helpers run, so each helper
    /// receives this context with the core bindings already registered and adds its own on top.
    /// </summary>
    protected override void MapBindings()
    {
      JellyServiceLocator.SetGameplayContext(this);

      BindViewToMediators();
      BindServices();
      BindSignals();
      BindSignalsToCommands();
      RegisterAndBindPowerupsTypes();
      RegisterAndBindTournaments();
      RegisterAndBindChallenges();
      RegisterAndBindGiftingTypes();
      RegisterAndBindPirateQuestsFeature();
    }

    /// <summary>
    /// Binds three kinds of entries: existing objects taken from the view or from singleton holders
    /// (ToValue), types the injector builds on first request (ToSingleton alone), and services
    /// rebuilt here and rebound cross-context.
    /// </summary>
    private void BindServices()
    {
      // The icon set is built once here from two view fields and bound as a ready instance, so
      // every injection shares these icons.
      InjectionBinder.Bind<WheelSegmentEconomyIcons>().ToValue(new WheelSegmentEconomyIcons(_view.WheelEconomyIcons, _view.CashWheelCampaignIcon)).ToSingleton();
      InjectionBinder.Bind<IPremiumStoreFxManager>().ToValue(_view.PremiumStoreFxManager).ToSingleton();
      InjectionBinder.Bind<PirateKingsClientInputManagerConfiguration>().ToValue(_inputManagerConfig).ToSingleton();

      //we need to rebind so the whole chain of contexts is aware this is cross-context binder
      InjectionBinder.Unbind<ICrossContextInjectionBinder>();
      // Binding the injection binder itself as the value means a lookup for
      // ICrossContextInjectionBinder returns this context's binder.
      InjectionBinder.Bind<ICrossContextInjectionBinder>().ToValue(injectionBinder).CrossContext().ToSingleton();


      // A plain ToSingleton binding is normally created only when something first asks for it.
      InjectionBinder.Bind<UGUIInputManager>().ToSingleton();
      // Resolving it right away creates the input manager during binding instead of waiting for
      // its first injection, so it exists even if nothing injects it.
      InjectionBinder.GetInstance<UGUIInputManager>();

      BindLegacyInputManager();

      // These managers already exist as singleton-holder or TutorialManager instances, so they are
      // bound by value and injection hands out those objects rather than new ones.
      InjectionBinder.Bind<GUIManager>().ToValue(JellySingletonHolder<GUIManager, GUIManager>.Instance).ToSingleton();
      InjectionBinder.Bind<TransitionManager>().ToValue(JellySingletonHolder<TransitionManager, TransitionManager>.Instance).ToSingleton();
      InjectionBinder.Bind<TutorialManager>().ToValue(TutorialManager.Instance).ToSingleton();
      InjectionBinder.Bind<InvitePopup>().ToValue(JellySingletonHolder<InvitePopup, InvitePopup>.Instance).ToSingleton();
      InjectionBinder.Bind<SlotMachine>().ToValue(JellySingletonHolder<SlotMachine, SlotMachine>.Instance).ToSingleton();
      // Code that asks for the menu interface receives the view's MainMenuController object
      // directly.
      InjectionBinder.Bind<IMainMenuInteractionInterface>().ToValue(_view.MainMenuController).ToSingleton();
      InjectionBinder.Bind<ClaimProgressBarPowerupDecorator>().ToSingleton();
      // The view's bar is bound by value here so that TopWoodBar, which the injector builds on
      // first request, can have it injected.
      injectionBinder.Bind<TopWoodBarView>().ToValue(_view.TopWoodBarView).ToSingleton();
      injectionBinder.Bind<ITopWoodBar>().To<TopWoodBar>().ToSingleton();
      injectionBinder.Bind<OtherPlayerIslandManager>().ToValue(_view.OtherPlayerIslandManager).ToSingleton();
      // The key is the concrete Wheel type, while the holder is typed with IWheel as its first
      // type argument; the holder's instance is what gets injected.
      injectionBinder.Bind<Wheel>().ToValue(JellySingletonHolder<IWheel, Wheel>.Instance).ToSingleton();

      InjectionBinder.Bind<IPirateKingsButton>().ToValue(_view.PirateKingsButton).ToSingleton();
      injectionBinder.Bind<GameManager>().ToValue(JellySingletonHolder<GameManager, GameManager>.Instance).ToSingleton();

      // Built by the injector on first request; unlike the shop below, it is not taken from the
      // view.
      injectionBinder.Bind<IslandShopSaleManager>().ToSingleton();
      injectionBinder.Bind<PirateKings.Assets.Scripts.GUI.IslandShop.IslandShop>().ToValue(_view.IslandShop).ToSingleton();
      InjectionBinder.Bind<AttackFxManager>().ToValue(_view.AttackFxManager).ToSingleton();
      InjectionBinder.Bind<StealFxManager>().ToValue(_view.StealFxManager).ToSingleton();

      // Reads LoginResponse.BetWheelsData, so it depends on the login response being stored before
      // this context maps its bindings.
      RegisterWheelBetsFeature();

      BindCameraService();

      BindGuiRaycastService();

      // The earlier AudioManager binding is cleared and replaced by a cross-context one, so
      // contexts sharing this binder resolve the same holder instance.
      InjectionBinder.Unbind<AudioManager>();
      InjectionBinder.Bind<AudioManager>().ToValue(JellySingletonHolder<AudioManager, AudioManager>.Instance).ToSingleton().CrossContext();
    }

    /// <summary>
    /// Rebuilds the camera service from this scene's cameras and publishes it cross-context,
    /// replacing whatever IGameCameraService binding existed before.
    /// </summary>
    private void BindCameraService()
    {
      InjectionBinder.Unbind<IGameCameraService>();
      
      // One service wraps the world, GUI, Tk and FX cameras, so anything injected with
      // IGameCameraService reaches all four through it.
      var cameraService = new GameCameraService(_view.GameWorldCamera, _view.GuiCamera, _view.TkCamera, _view.FxCamera);

      InjectionBinder.Bind<IGameCameraService>().ToValue(cameraService).ToSingleton().CrossContext();
    }

    /// <summary>
    /// Same unbind, build, rebind pattern as the camera service, using the view's raycast data.
    /// </summary>
    private void BindGuiRaycastService()
    {
      InjectionBinder.Unbind<IGuiRaycastService>();

      var guiService = new GuiRaycastService(_view.GuiRaycastServiceData);

      InjectionBinder.Bind<IGuiRaycastService>().ToValue(guiService).ToSingleton().CrossContext();
    }

    /// <summary>
    /// The helper receives this context together with the wheel and bet-control views, so its
    /// bindings attach to the same scene objects.
    /// </summary>
    private void RegisterWheelBetsFeature()
    {
      WheelBetsBindingHelper.BindWheelBetFeature(this, LoginResponseContainer.LoginResponse.BetWheelsData, _view.WheelView, _view.BetControlsView);
    }

    /// <summary>
    /// Power-ups are bound only when the login variables enable them; otherwise no power-up
    /// bindings are added at all.
    /// </summary>
    private void RegisterAndBindPowerupsTypes()
    {
      // Returning early means a disabled flag leaves every power-up type unbound, so code that
      // injects them must not run in that case.
      if (LoginResponseContainer.LoginResponse.Variables.powerups_enabled == false)
      {
        return;
      }

      PowerUpsBinderHelper.BindPowerUpFeature(this, _view);
    }

    private void RegisterAndBindTournaments()
    {
      // Only the tournaments FX manager comes from the view; the helper adds the rest of the
      // feature's bindings.
      TournamentsBindingHelper.BindTournamentsFeature(this,_view.TournamentsFxManager);
    }

    private void RegisterAndBindChallenges()
    {
      ChallengesBindingHelper.BindChallengesFeature(this);
    }

    private void RegisterAndBindGiftingTypes()
    {
      // Unlike power-ups, the gifting flag is not checked here; it is passed to the helper, which
      // receives the context either way.
      GiftingBinderHelper.BindGiftingFeature(this, LoginResponseContainer.LoginResponse.Variables.gifting_enabled);
    }

    private void RegisterAndBindPirateQuestsFeature()
    {
      PirateQuestsBindingHelper.BindPirateQuestsFeature(this);
    }

    /// <summary>
    /// Replaces any earlier ILegacyInputManager binding with a LegacyInputManager the injector
    /// builds on first request and shares across contexts.
    /// </summary>
    private void BindLegacyInputManager()
    {
      InjectionBinder.Unbind<ILegacyInputManager>();
      InjectionBinder.Bind<ILegacyInputManager>().To<LegacyInputManager>().ToSingleton().CrossContext();
      // The interface key just bound is also passed to AddToDisposablesList.
      AddToDisposablesList<ILegacyInputManager>();
    }
    
    /// <summary>
    /// Each view-to-mediator pair makes a mediator of the given type get created when a view of
    /// that type registers with this context.
    /// </summary>
    private void BindViewToMediators()
    {
      MediationBinder.Bind<WheelBetSegmentView>().To<WheelBetSegmentMediator>();
      MediationBinder.Bind<ClaimProgressBarView>().To<ClaimProgressBarMediator>();
      MediationBinder.Bind<MainMenuView>().To<MainMenuMediator>();
      MediationBinder.Bind<MenuFreeChestVideoButtonView>().To<MenuFreeChestVideoButtonMediator>();
      MediationBinder.Bind<NavFreeChestVideoButtonView>().To<NavFreeChestVideoButtonMediator>();
      MediationBinder.Bind<PromoOrTournamentIconView>().To<PromoOrTournamentIconMediator>();
      MediationBinder.Bind<MyPirateAvatarsView>().To<MyPirateAvatarsMediator>();
      MediationBinder.Bind<GameIndicatorsView>().To<GameIndicatorsMediator>();
      MediationBinder.Bind<LeaderboardView>().To<LeaderboardMediator>();
      MediationBinder.Bind<PremiumStoreView>().To<PremiumStoreMediator>();
      MediationBinder.Bind<PromotionalNavButtonView>().To<PromotionalNavButtonMediator>();
      MediationBinder.Bind<FriendsConnectView>().To<FriendsConnectMediator>();
      MediationBinder.Bind<MyMatiesView>().To<MyMatiesMediator>();
      MediationBinder.Bind<FriendsConnectorIndicatorView>().To<FriendsConnectorIndicatorMediator>();
      MediationBinder.Bind<PlayerResourcesStatusBarView>().To<PlayerResourcesStatusBarMediator>();
      MediationBinder.Bind<MatiesRequestsView>().To<MatiesRequestsMediator>();
      mediationBinder.Bind<DoubleHitPowerupView>().To<DoubleHitPowerupMediator>();
      MediationBinder.Bind<AddMatiesView>().To<AddMatiesMediator>();
      
      // Reads the same login variables as the feature helpers, so the response must already be
      // stored.
      ClientABVariables ClientABVariables = LoginResponseContainer.LoginResponse.Variables;
      // Both flags must be on; for example, fourth_shield_enabled true with gifting_enabled false
      // binds no mediator, and SendFourthShieldTabView then gets none.
      if (ClientABVariables.fourth_shield_enabled && ClientABVariables.gifting_enabled)
      {
        MediationBinder.Bind<SendFourthShieldTabView>().To<SendFourthShieldTabMediator>();
      }
    }

    /// <summary>
    /// Every signal is bound as a singleton, so all classes injected with a signal share one
    /// instance and a dispatch from any of them reaches every listener; the cross-context ones are
    /// shared with other contexts as well.
    /// </summary>
    private void BindSignals()
    {
      InjectionBinder.Bind<CompleteIslandSignal>().ToSingleton();
      // the free chest popup (popup context) and the avatars page (this context) share the reward's signals
      InjectionBinder.Bind<IncentivePirateAvatarRewardSequenceSignal>().ToSingleton().CrossContext();
      InjectionBinder.Bind<ChestRewardAnimationEndedSignal>().ToSingleton().CrossContext();
      InjectionBinder.Bind<WoodenChestIdleEndSignal>().ToSingleton().CrossContext();
      InjectionBinder.Bind<WoodenChestIdleStartSignal>().ToSingleton().CrossContext();
      InjectionBinder.Bind<IncentiveClaimButtonClickedSignal>().ToSingleton().CrossContext();
      InjectionBinder.Bind<RewardedCoinsHitTopBarSignal>().ToSingleton().CrossContext();
      InjectionBinder.Bind<UpdateIncetiveRewardSignal>().ToSingleton().CrossContext();
      InjectionBinder.Bind<ShareGameSignal>().ToSingleton();
      InjectionBinder.Bind<SideMenuOpenStartSignal>().ToSingleton();
      InjectionBinder.Bind<SideMenuClosedSignal>().ToSingleton();
      InjectionBinder.Bind<WheelSpinStartSignal>().ToSingleton();
      InjectionBinder.Bind<WheelSpinEndSignal>().ToSingleton();
      InjectionBinder.Bind<PurchaseSpecialOfferBundleSignal>().ToSingleton();
      InjectionBinder.Bind<StartSpecialWheelTutorialSignal>().ToSingleton();
      InjectionBinder.Bind<StartAttackSequenceSignal>().ToSingleton();
      InjectionBinder.Bind<AttackTargetSignal>().ToSingleton();
      InjectionBinder.Bind<ReturnCrmNavButtonSignal>().ToSingleton();
      InjectionBinder.Bind<FailedToLoadPromoPopup>().ToSingleton();
      // the out-of-spins funnel's watch-video popup (popup context) plays the video at the funnel's step
      InjectionBinder.Bind<PlayIncentiveVideoSignal>().ToSingleton().CrossContext();
      InjectionBinder.Bind<OutOfSpinsTriggerFunnelSignal>().ToSingleton().CrossContext();
    }

    /// <summary>
    /// Maps each signal to a command that runs when that signal is dispatched; the signal command
    /// binder set up in addCoreComponents makes signal types usable as keys here.
    /// </summary>
    private void BindSignalsToCommands()
    {
      CommandBinder.Bind<CompleteIslandSignal>().To<CompleteIslandCommand>();
      CommandBinder.Bind<ShareGameSignal>().To<ShareGameCommand>();
      CommandBinder.Bind<CloseApplicationSignal>().To<CloseApplicationCommand>();
      CommandBinder.Bind<ShowTournamentPopupSignal>().To<ShowTournamentPopupCommand>();
      CommandBinder.Bind<ShowPromoPopupSignal>().To<ShowPromoPopupCommand>();
      CommandBinder.Bind<PromoPopupButtonClickSignal>().To<PromoPopupButtonClickCommand>();
      CommandBinder.Bind<ShowPremiumStoreSignal>().To<ShowPremiumStoreCommand>();
      // PlayIncentiveVideoSignal is also bound as a cross-context singleton above, so a dispatch
      // of that shared instance from another context also runs this command.
      CommandBinder.Bind<PlayIncentiveVideoSignal>().To<PlayIncentiveVideoCommand>();
      CommandBinder.Bind<UpdateIncetiveRewardSignal>().To<UpdateIncetiveRewardCommand>();
      // The out-of-spins bindings are added by a helper that receives this same command binder
      // rather than being listed here.
      OutOfSpinsSequenceUtil.OutOfSpinsSequenceBuilder(CommandBinder);
      CommandBinder.Bind<OpenFriendsConnectSignal>().To<OpenFriendsConnectCommand>();
      CommandBinder.Bind<PurchaseSpecialOfferBundleSignal>().To<PurchaseSpecialOfferBundleCommand>();
      CommandBinder.Bind<PurchasePromoPopupBundleSignal>().To<PurchasePromoPopupBundleCommand>();
      CommandBinder.Bind<ClaimEndTutorialRewardSignal>().To<ClaimEndTutorialRewardCommand>();
      CommandBinder.Bind<BuyProductSignal>().To<BuyProductCommand>();
      // The attack signals are bound as singletons in BindSignals, so the instance that triggers
      // these commands is the same one injected elsewhere in this context.
      CommandBinder.Bind<StartAttackSequenceSignal>().To<StartAttackSequenceCommand>();
      CommandBinder.Bind<AttackTargetSignal>().To<AttackTargetCommand>();
    }

    /// <summary>
    /// The default command binder is swapped out here, in the core components, so the CommandBinder
    /// used later in MapBindings is already the signal-aware one.
    /// </summary>
    protected override void addCoreComponents()
    {
      base.addCoreComponents();
      // The default ICommandBinder binding must be cleared first so the signal binder replaces it
      // under the same key.
      InjectionBinder.Unbind<ICommandBinder>();
      // With SignalCommandBinder, Bind<SomeSignal>() treats the signal type as the trigger, and
      // dispatching the signal runs the bound command or sequence.
      InjectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
    }
  }
}
