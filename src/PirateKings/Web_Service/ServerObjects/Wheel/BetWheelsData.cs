namespace PirateKings.Web_Service.ServerObjects.Wheel
{
    /// <summary>
    /// The bet wheels' prices (LoginResponse.BetWheelsData, FinishIslandResponse.BetWheelsData),
    /// handed on to the wheel bets feature.
    /// </summary>
    /// <remarks>No caller in src reads a member.</remarks>
    public class BetWheelsData
    {
    }
}
