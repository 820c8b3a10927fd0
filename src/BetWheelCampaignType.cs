/// <summary>
/// The bet wheel campaign a spin is made in (SpinWheelRequest.Campaign).
/// </summary>
/// <remarks>No caller in src names a value.</remarks>
public enum BetWheelCampaignType
{
}
