using PirateKings.Assets.Scripts.Framework.Commands.Powerups;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Assets.Scripts.Framework.Signals.Powerups;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Services;
using PirateKings.Framework.Views;
using PirateKings.Game.Events;

namespace PirateKings.Framework.BinderHelpers
{
    /// <summary>
    /// Binds the powerups feature into the gameplay context (only when the server enables powerups):
    /// the powerup icons, fx manager and spin bar decorator from the context view, the powerups event bus,
    /// the indicator's mediator and the buy / double-hit signals to their commands.
    /// </summary>
    public static class PowerUpsBinderHelper
    {
        public static void BindPowerUpFeature(BaseMvcsContext context, GameplayContextView view)
        {
            var injectionBinder = context.InjectionBinder;

            injectionBinder.Unbind<PowerupIconsData>();
            injectionBinder.Bind<PowerupIconsData>().ToValue(new PowerupIconsData(view.PowerupSpritesConfig)).ToSingleton().CrossContext();
            injectionBinder.Bind<PowerupFxManager>().ToValue(view.PowerupFxManager).ToSingleton();
            injectionBinder.Bind<IPirateKingsWheelPowerupsDecorator>().ToValue(view.WheelPowerupsDecorator).ToSingleton();

            injectionBinder.Unbind<IPowerupsEventBus>();
            injectionBinder.Bind<IPowerupsEventBus>().To<PowerupsEventBus>().ToSingleton().CrossContext();

            context.MediationBinder.Bind<PowerupsIndicatorView>().To<PowerupsIndicatorMediator>();

            // the store items (popup context) dispatch the buy signal: one instance for every context
            injectionBinder.Unbind<BuyPowerupButtonClickSignal>();
            injectionBinder.Bind<BuyPowerupButtonClickSignal>().ToSingleton().CrossContext();
            context.CommandBinder.Bind<BuyPowerupButtonClickSignal>().To<BuyPowerupCommand>();
            context.CommandBinder.Bind<GetDoubleHitPowerupSignal>().To<DoubleHitRvPowerupCommand>();
        }
    }
}
