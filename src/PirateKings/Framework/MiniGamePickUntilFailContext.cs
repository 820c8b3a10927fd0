/*
 * Sets up the context for the pick-until-fail mini game: it keeps the base bindings and gives each
 * EasterMiniGameView that registers an EasterMiniGameMediator.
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
using PirateKings.Assets.Scripts.Framework.Signals.MiniGames.EasterEggHunt;
using PirateKings.Assets.Scripts.Framework.Signals.SkullBased;
using PirateKings.Assets.Scripts.Framework.Views.Minigame.MGAP_3Chests;
using PirateKings.Assets.Scripts.Framework.Views.MiniGames.LootMiningAdventure;
using PirateKings.Assets.Scripts.Framework.Views.NavButtons;
using PirateKings.Assets.Scripts.Framework.Views.Notification;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.Services.MiniGames;
using PirateKings.Framework.Signals.MiniGames;
using PirateKings.Framework.Mediators.MiniGames;
using PirateKings.Framework.Models.MiniGames;
using PirateKings.Framework.Views;
using PirateKings.Framework.Views.MiniGames;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using UnityEngine;
using Object = System.Object;

namespace PirateKings.Framework
{
  public class MiniGamePickUntilFailContext : BaseMvcsContext
  {
    public MiniGamePickUntilFailContext(MiniGamePickUntilFailContextView view) : base(view, false)
    {
    }

    protected override void MapBindings()
    {
      // The base bindings come first, so the mediation below is added on top of them.
      base.MapBindings();

      // This is the only binding added here; the pick-until-fail start, end and claim signals are
      // bound cross-context by MiniGameLauncherContext, so injections made in this context can
      // resolve to those shared instances.
      MediationBinder.Bind<EasterMiniGameView>().To<EasterMiniGameMediator>();
    }
  }
}
