namespace PirateKings.Game.FastSpin
{
    /// <summary>
    /// The wheel's fast-spin controller as the bootstrapper may bind it (JellyServiceLocator.FastSpinController); no
    /// member of it is called in this code.
    /// </summary>
    public interface IFastSpinController
    {
    }
}
