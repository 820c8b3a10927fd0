using PirateKings.Web_Service.ServerObjects.Wheel;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// The wheel's bet: the current bet multiplier and its spins cost, the highest multiplier the island allows,
    /// and the prices sent with each new island.
    /// </summary>
    public interface IWheelBetsController
    {
        WheelBetMultiplier CurrentWheelBetMultiplier { get; }
        int CurrentBetMultiplier { get; }
        int CurrentMaxBetMultiplier { get; }

        void SetNewWheelPrices(BetWheelsData betWheelsData);
        void ResetToDefaultBet(bool animate);
        void SyncWheelVisualAfterSwitch();
        bool IncreaseBet();
        bool DecreaseBet();
    }
}
