namespace PirateKings.Web_Service.ServerObjects.Wheel
{
    /// <summary>
    /// The bet wheels of the player's island (LoginResponse.BetWheelsData, FinishIslandResponse.BetWheelsData), handed
    /// on to the wheel bets feature: the bets the island allows, lowest first, and the wheel's segments at the x1 bet.
    /// </summary>
    public class BetWheelsData
    {
        public WheelBetMultiplier[] Bets;
        public WheelSegmentEconomy[] Segments;
    }
}
