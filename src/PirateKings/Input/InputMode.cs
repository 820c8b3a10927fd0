namespace PirateKings.Input
{
    /// <summary>
    /// Which input the game takes while an input lock holds: None takes nothing, GuiOnly only the
    /// legacy GUI, UGuiOnly only Unity UI. All is the mode when no lock holds.
    /// </summary>
    public enum InputMode
    {
        None,
        GuiOnly,
        UGuiOnly,
        All
    }
}
