/// <summary>
/// The mini-game character whose entrance analytics reports.
/// </summary>
public enum AnalyticsMinGameCharacterType
{
    Teaser
}
