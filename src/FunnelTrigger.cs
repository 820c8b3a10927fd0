/// <summary>
/// What started the out-of-spins funnel (AnalyticsManager.LogOutOfSpinsFlowStart).
/// </summary>
public enum FunnelTrigger
{
    Spin,
    AutoSpin
}
