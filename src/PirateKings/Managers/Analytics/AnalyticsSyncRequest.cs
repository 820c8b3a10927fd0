/*
 * Builds one player-profile sync request. The action is fixed at construction, and a parameter
 * dictionary is filled through Add or AddRange. Both return the same instance, so calls can be
 * chained before the request is handed to an analytics sender.
 */
using System.Collections.Generic;

namespace PirateKings.Managers.Analytics
{
    public class AnalyticsSyncRequest : IAnalyticsSyncRequest
    {
        // ---------------------------------------
        // Properties
        // ---------------------------------------
        public IDictionary<string, object> Parameters { get; private set; }
        public AnalyticsManager.PlayerDataAction Action { get; private set; }
        
        // ---------------------------------------
        // Ctor
        // ---------------------------------------
        public AnalyticsSyncRequest(AnalyticsManager.PlayerDataAction action)
        {
            this.Action = action;
            this.Parameters = new Dictionary<string, object>();
        }

        // ---------------------------------------
        // Public
        // ---------------------------------------
        public IAnalyticsSyncRequest Add(string key, object parameter)
        {
            if (Action == AnalyticsManager.PlayerDataAction.Union)
            {
                // For Union, each value is wrapped in a one-element array, so Add("tags", "vip")
                // stores new object[] { "vip" }.
                parameter = new[] { parameter };
            }
            // Dictionary.Add throws on a null key or on a key already added.
            Parameters.Add(key, parameter);

            return this;
        }

        public IAnalyticsSyncRequest AddRange(IDictionary<string, object> parameters)
        {
            foreach (var dictParam in parameters)
            {
                // Goes through Add so Union wrapping applies to each entry. A duplicate key throws
                // partway through, and the entries before it stay added.
                Add(dictParam.Key, dictParam.Value);
            }

            return this;
        }
    }
}
