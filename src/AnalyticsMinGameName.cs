/// <summary>
/// Which mini game analytics reports.
/// </summary>
public enum AnalyticsMinGameName
{
    Easter,
    ThreeChests
}
