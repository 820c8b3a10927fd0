/*
 * Holds the shared mini-game services and signals. The constructor keeps the FX manager and hands
 * the context to JellyServiceLocator before any bindings exist. MapBindings then rebinds the FX
 * manager, a MiniGameManager and each pick-until-fail and after-purchase-three-chests signal
 * cross-context, so the mini-game contexts and the gameplay context can inject the same instances.
 * The start signals drive command sequences, so the play and result steps run in a fixed order.
 */
using System;
using Spine;
using UnityEngine.UI;
using Facebook.Unity;
using FacebookGraph;
using gameui;
using JellyTools;
using PirateKings;
using PirateKings.Assets.Scripts.Framework.Commands.MenuAssets;
using PirateKings.Assets.Scripts.Framework.Commands.MiniGames;
using PirateKings.Assets.Scripts.Framework.Mediators.Minigame.MGAP_3Chests;
using PirateKings.Assets.Scripts.Framework.Mediators.MiniGames.MGAP_3Chests;
using PirateKings.Assets.Scripts.Framework.Mediators.MiniGames.MGRS;
using PirateKings.Assets.Scripts.Framework.Mediators.NavButtons;
using PirateKings.Assets.Scripts.Framework.Mediators.Notifications;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Assets.Scripts.Framework.Services.MiniGames.AdventureCalendar;
using PirateKings.Assets.Scripts.Framework.Signals;
using PirateKings.Assets.Scripts.Framework.Signals.Minigames;
using PirateKings.Assets.Scripts.Framework.Signals.MiniGames;
using PirateKings.Assets.Scripts.Framework.Signals.MiniGames.EasterEggHunt;
using PirateKings.Assets.Scripts.Framework.Signals.SkullBased;
using PirateKings.Assets.Scripts.Framework.Views.Minigame.MGAP_3Chests;
using PirateKings.Assets.Scripts.Framework.Views.MiniGames.LootMiningAdventure;
using PirateKings.Assets.Scripts.Framework.Views.NavButtons;
using PirateKings.Assets.Scripts.Framework.Views.Notification;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.MiniGames;
using PirateKings.Framework.Signals.MiniGames;
using PirateKings.Framework.Mediators.MiniGames;
using PirateKings.Framework.Models.MiniGames;
using PirateKings.Framework.Views;
using PirateKings.Framework.Views.MiniGames;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.framework.api;
using UnityEngine;
using Object = System.Object;

namespace PirateKings.Framework
{
  public class MiniGameLauncherContext : BaseMvcsContext
  {
    private MiniGameFxManager _fxManager;
   
    public MiniGameLauncherContext(MiniGameLauncherContextView view, MiniGameFxManager fxManager) : base(view, false)
    {
      _fxManager = fxManager;
      // Registration with the locator happens here in the constructor, before MapBindings runs.
      JellyServiceLocator.SetMiniGameLauncherContext(this);
    }

    protected override void MapBindings()
    {
      base.MapBindings();

      // Each key is unbound before it is bound, so the binding made here is the one in force even
      // if an earlier context bound the same key.
      InjectionBinder.Unbind<IMiniGameFxManager>();
      InjectionBinder.Bind<IMiniGameFxManager>().ToValue(_fxManager).ToSingleton().CrossContext();
      InjectionBinder.Unbind<IMiniGameManager>();
      // MiniGameManager is created by the injector on first request and then shared across
      // contexts as a single instance.
      InjectionBinder.Bind<IMiniGameManager>().To<MiniGameManager>().ToSingleton().CrossContext();
      AddToDisposablesList<IMiniGameManager>();

      InjectionBinder.Unbind<ClaimMiniGamePickUntilFailSignal>();
      InjectionBinder.Bind<ClaimMiniGamePickUntilFailSignal>().ToSingleton().CrossContext();
      InjectionBinder.Unbind<EndMiniGamePickUntilFailSignal>();
      InjectionBinder.Bind<EndMiniGamePickUntilFailSignal>().ToSingleton().CrossContext();
      InjectionBinder.Unbind<StartMiniGamePickUntilFailSignal>();
      InjectionBinder.Bind<StartMiniGamePickUntilFailSignal>().ToSingleton().CrossContext();

      // InSequence runs the commands one after another, each starting only after the previous one
      // finishes, so completion never runs before the load-and-play step has ended.
      CommandBinder.Bind<StartMiniGamePickUntilFailSignal>().InSequence()
        .To<EnterMiniGamePickUntilFailCommand>()
        .To<LoadAndPlayMiniGamePickUntilFailCommand>()
        .To<CompleteMiniGamePickUntilFailCommand>();

      InjectionBinder.Unbind<PickUntilFailMiniGamePlayedSignal>();
      InjectionBinder.Bind<PickUntilFailMiniGamePlayedSignal>().ToSingleton().CrossContext();


      InjectionBinder.Unbind<StartTeaseMiniGamePickUntilFailSignal>();
      InjectionBinder.Bind<StartTeaseMiniGamePickUntilFailSignal>().ToSingleton().CrossContext();
      // The tease signal maps to a single command rather than a sequence.
      CommandBinder.Bind<StartTeaseMiniGamePickUntilFailSignal>()
        .To<TeaseMiniGamePickUntilFailCommand>();

      // No command is mapped to the end-tease signal here, so only its listeners react when it is
      // dispatched.
      InjectionBinder.Unbind<EndTeaseMiniGamePickUntilFailSignal>();
      InjectionBinder.Bind<EndTeaseMiniGamePickUntilFailSignal>().ToSingleton().CrossContext();

      //MGAP_3Chests
      InjectionBinder.Unbind<StartMiniGameAfterPurchase3ChestsSignal>();
      InjectionBinder.Bind<StartMiniGameAfterPurchase3ChestsSignal>().ToSingleton().CrossContext();
      // Results are processed only after the play command finishes, because the two commands run
      // as a sequence.
      CommandBinder.Bind<StartMiniGameAfterPurchase3ChestsSignal>().InSequence()
        .To<MiniGameAfterPurchase3ChestsPlayCommand>()
        .To<MiniGameAfterPurchase3ChestsProcessResultsCommand>();

      InjectionBinder.Unbind<MiniGameAfterPurchase3ChestsPlayedSignal>();
      InjectionBinder.Bind<MiniGameAfterPurchase3ChestsPlayedSignal>().ToSingleton().CrossContext();

      InjectionBinder.Unbind<EndMiniGameAfterPurchase3ChestsSignal>();
      InjectionBinder.Bind<EndMiniGameAfterPurchase3ChestsSignal>().ToSingleton().CrossContext();
    }
  }
}
