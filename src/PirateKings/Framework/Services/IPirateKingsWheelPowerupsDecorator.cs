namespace PirateKings.Framework.Services
{
    using RSG;

    /// <summary>
    /// Turns the spin bar's powerup effects on and off (PirateKingsWheelPowerupsDecorator).
    /// </summary>
    public interface IPirateKingsWheelPowerupsDecorator
    {
        IPromise TurnSpinsRegenerationEffectOn(int spinsToAdd);
        IPromise TurnSpinsRegenerationEffectOff();
        IPromise TurnSpinsCapEffectOn(bool animate, int cap);
        IPromise TurnSpinsCapEffectOff();
    }
}
