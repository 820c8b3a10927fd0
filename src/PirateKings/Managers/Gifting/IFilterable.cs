namespace PirateKings.Managers.Gifting
{
    /// <summary>
    /// A list item a search text can filter out.
    /// </summary>
    public interface IFilterable
    {
        bool IncludedInFilter(string filter);
    }
}
