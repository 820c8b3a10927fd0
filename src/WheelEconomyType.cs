/// <summary>
/// What a wheel segment gives when the wheel stops on it.
/// </summary>
public enum WheelEconomyType
{
    Cash,
    CashShield,
    Golden,
    Attack,
    Steal,
    Spins,
    Shield
}
