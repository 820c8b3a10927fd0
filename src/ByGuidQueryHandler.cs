/*
 * Abstract contract for GUID lookups: a name plus a query from a GUID string to results.
 */
using JaldeLia.TestingAutomation.Queries.Extended;

public abstract class ByGuidQueryHandler
{
    public abstract string Name { get; }

    public abstract ExtendedQueryResult[] GetResultsForMultipleObjectsByGuid(string guid);
}
