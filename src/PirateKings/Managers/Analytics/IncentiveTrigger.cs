/*
 * Seven incentive trigger values with no explicit numbers, so Menu is 0 and PromoPopup is 6.
 */
namespace PirateKings.Managers.Analytics
{
    public enum IncentiveTrigger
    {
        Menu,
        WheelScreen,
        OutOfSpins,
        Attack,
        Steal,
        SlotMachine,
        PromoPopup
    }
}
