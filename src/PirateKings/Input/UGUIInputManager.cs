namespace PirateKings.Input
{
    /// <summary>
    /// Unity UI's side of the input gate (GameplayContext binds it as a singleton and creates it
    /// before the ILegacyInputManager).
    /// </summary>
    /// <remarks>No caller in src uses a member.</remarks>
    public class UGUIInputManager
    {
    }
}
