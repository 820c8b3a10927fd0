/// <summary>
/// Kind of mini game as analytics reports it: pick until fail, or the mini game after a purchase.
/// </summary>
public enum AnalyticsMinGameType
{
    MGPUF,
    MGAP
}
