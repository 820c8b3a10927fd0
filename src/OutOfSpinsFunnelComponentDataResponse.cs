/// <summary>
/// One step of the out-of-spins funnel as the server configures it (LoginResponse.OutOfSpinsFunnelData): the spins
/// package the out-of-spins popup offers at that step.
/// </summary>
public class OutOfSpinsFunnelComponentDataResponse
{
    public string PremiumItemID;
}
