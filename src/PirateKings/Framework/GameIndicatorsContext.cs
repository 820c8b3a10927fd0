using JellyTools;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Signals;
using PirateKings.Framework.Views;
using UnityEngine;

namespace PirateKings.Framework
{
    /// <summary>
    /// The context of the HUD's indicators group: mediates the group's view, with the side menu signals
    /// of the gameplay context.
    /// </summary>
    public class GameIndicatorsContext : BaseMvcsContext
    {
        public GameIndicatorsContext(MonoBehaviour view) : base(view, false)
        {
        }

        protected override void MapBindings()
        {
            var gameplayContext = JellyServiceLocator.GameplayContext;
            injectionBinder.Bind<SideMenuOpenStartSignal>().ToValue(gameplayContext.GetInstance<SideMenuOpenStartSignal>()).ToSingleton();
            injectionBinder.Bind<SideMenuClosedSignal>().ToValue(gameplayContext.GetInstance<SideMenuClosedSignal>()).ToSingleton();

            MediationBinder.Bind<GameIndicatorsView>().To<GameIndicatorsMediator>();
        }
    }
}
