/// <summary>
/// The looks of the top bar's store button.
/// </summary>
public enum TopBarStoreButtonState
{
    Default,
    Disabled,
    MGAP
}
