namespace JaldeLia.TestingAutomation.Queries
{
    /// <summary>
    /// How an automation query finds its objects.
    /// </summary>
    public enum QueryType
    {
        ByShorName,
        ByType,
        ByTag,
        Extended,
        TargetedByType,
        TargetedByName,
        Logs,
        ByGuid
    }
}
