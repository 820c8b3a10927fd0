using RSG;

namespace Assets.Scripts.Wheel.Interfaces
{
    /// <summary>
    /// The wheel as the island commands see it: adjusted to the player's island and bet.
    /// </summary>
    public interface IPirateKingsWheel : IWheel
    {
        SpinBar SpinBar { get; }

        void AdjustToIsland(PlayerIsland island, WheelBetMultiplier betMultiplier, bool isFirstAdjustment,
            Promise<FinishIslandResponse> promise = null, FinishIslandResponse response = null);
    }
}
