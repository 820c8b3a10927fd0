/// <summary>
/// Labels for what led to a popup, with None for no trigger.
/// </summary>
public enum PopupTrigger
{
    None,
    Menu,
    OutOfSpins,
    OutOfSpinsIncomplete,
    OOSInvite,
    Chest,
    Bottle,
    IslandStore,
    CounterBar,
    PromoPopup
}
