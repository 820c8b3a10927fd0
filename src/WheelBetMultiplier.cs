/// <summary>
/// A bet of the wheel: the multiplier of every spin's result and the spins a spin costs at that bet.
/// </summary>
public class WheelBetMultiplier
{
    public WheelBetMultiplier(int multiplier, int spinsCost)
    {
        Multiplier = multiplier;
        SpinsCost = spinsCost;
    }

    public int Multiplier { get; private set; }

    public int SpinsCost { get; private set; }

    public override string ToString()
    {
        return string.Format("x{0} ({1} spins)", Multiplier, SpinsCost);
    }
}
