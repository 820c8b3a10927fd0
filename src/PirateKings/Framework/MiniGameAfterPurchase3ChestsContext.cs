/*
 * Sets up the after-purchase three-chests mini game's context: it keeps the base bindings and adds
 * a single mediation, which gives each MiniGameAfterPurchase3ChestsView that registers a
 * MiniGameAfterPurchase3ChestsMediator.
 */
using PirateKings.Assets.Scripts.Framework.Mediators;
using PirateKings.Assets.Scripts.Framework.Mediators.MiniGames.MGAP_3Chests;
using PirateKings.Assets.Scripts.Framework.Views.Minigame.MGAP_3Chests;
using PirateKings.Framework.Commands;
using PirateKings.Framework.Mediators;
using PirateKings.FX;
using RSG;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;

namespace PirateKings.Framework
{
    public class MiniGameAfterPurchase3ChestsContext : BaseMvcsContext
    {
        public MiniGameAfterPurchase3ChestsContext(MiniGameAfterPurchase3ChestsContextView view) : base(view, false)
        {
        }

        protected override void MapBindings()
        {
            // The base bindings come first so the mediation is added on top of them.
            base.MapBindings();

            MediationBinder.Bind<MiniGameAfterPurchase3ChestsView>().To<MiniGameAfterPurchase3ChestsMediator>();
        }
    }
}
