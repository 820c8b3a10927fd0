using Assets.Scripts.Wheel.Interfaces;
using PirateKings.Framework.Services;
using PirateKings.Framework.Views;
using PirateKings.Web_Service.ServerObjects.Wheel;

namespace PirateKings.Framework.BinderHelpers
{
    /// <summary>
    /// Binds the wheel bets feature in the gameplay context: the bets controller (from the login's bet wheels,
    /// driving the wheel's segments and the bet controls) and the wheel as the island commands see it.
    /// </summary>
    public static class WheelBetsBindingHelper
    {
        public static void BindWheelBetFeature(BaseMvcsContext context, BetWheelsData betWheelsData,
            PirateKingWheelView wheelView, PirateKingsSpinBetControlsView controlsView)
        {
            var injectionBinder = context.InjectionBinder;

            injectionBinder.Unbind<IWheelBetsController>();
            injectionBinder.Bind<IWheelBetsController>().ToValue(new WheelBetsController(betWheelsData, wheelView, controlsView)).ToSingleton();

            injectionBinder.Unbind<IPirateKingsWheel>();
            injectionBinder.Bind<IPirateKingsWheel>().ToValue(JellySingletonHolder<IWheel, Wheel>.Instance).ToSingleton();
        }
    }
}
