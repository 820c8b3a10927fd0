/*
 * Distinct signal type that reuses BuyPowerupButtonClickSignal's payload, so it can be bound
 * separately.
 */
namespace PirateKings.Assets.Scripts.Framework.Signals.Powerups
{
  using global::PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;

  public class GetDoubleHitPowerupSignal : BuyPowerupButtonClickSignal
  {
  }
}
