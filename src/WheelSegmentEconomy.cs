using System;

/// <summary>
/// One segment of the wheel as the server describes it: what it gives and its amount (Parameter1: the cash
/// amount of cash segments, the spins of a spins segment).
/// </summary>
[Serializable]
public class WheelSegmentEconomy
{
    public WheelEconomyType EconomyType;
    public long Parameter1;

    public string LabelText
    {
        get
        {
            switch (EconomyType)
            {
                case WheelEconomyType.Cash:
                case WheelEconomyType.CashShield:
                case WheelEconomyType.Golden:
                    return Parameter1.ToString("N0");
                default:
                    return GetLabelTextForEconomyType(EconomyType);
            }
        }
    }

    public static string GetLabelTextForEconomyType(WheelEconomyType economyType)
    {
        switch (economyType)
        {
            case WheelEconomyType.Attack:
                return "ATTACK";
            case WheelEconomyType.Steal:
                return "STEAL";
            case WheelEconomyType.Spins:
                return "SPINS";
            case WheelEconomyType.Shield:
                return "SHIELD";
            case WheelEconomyType.Golden:
                return "GOLD";
            default:
                return "CASH";
        }
    }

    public override string ToString()
    {
        return EconomyType + " " + Parameter1;
    }
}
