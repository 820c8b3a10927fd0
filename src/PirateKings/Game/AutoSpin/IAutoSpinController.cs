namespace PirateKings.Game.AutoSpin
{
    /// <summary>
    /// The wheel's auto-spin controller as the bootstrapper may bind it (JellyServiceLocator.AutoSpinController); no
    /// member of it is called in this code.
    /// </summary>
    public interface IAutoSpinController
    {
    }
}
