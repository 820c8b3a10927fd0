namespace PirateKings.Framework.DataTypes.Powerups
{
    // The icon a powerup shows in the powerups indicator; None when no icon is displayed
    public enum PowerupIconType
    {
        None,
        CashMultiplier,
        DoubleHit,
        MinersSpeed,
        SpinCap,
        SpinRegeneration
    }
}
