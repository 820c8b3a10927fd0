using System.Collections.Generic;

namespace PirateKings.Managers.Analytics
{
    /// <summary>
    /// A change of the player's profile data (set, set once, add, append, union) handed to every analytics sender.
    /// </summary>
    public interface IAnalyticsSyncRequest
    {
        IDictionary<string, object> Parameters { get; }
        AnalyticsManager.PlayerDataAction Action { get; }

        IAnalyticsSyncRequest Add(string key, object parameter);
        IAnalyticsSyncRequest AddRange(IDictionary<string, object> parameters);
    }
}
