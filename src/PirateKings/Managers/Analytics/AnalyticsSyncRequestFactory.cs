/*
 * Creates AnalyticsSyncRequest objects for five actions: Set, Set_Once, Union, Add and Append.
 * Each action has three overloads: empty, a single key and value, or a dictionary. All of them end
 * in the two CreateRequestInternal methods. The key-and-value one wraps the pair in a new
 * dictionary. The dictionary one creates the request and copies entries through AddRange, which
 * applies the request's Union wrapping. Null or empty input gives a request with no parameters
 * rather than an error.
 */
using System.Collections.Generic;

namespace PirateKings.Managers.Analytics
{
    public static class AnalyticsSyncRequestFactory
    {
        // ---------------------------------------
        // Set
        // ---------------------------------------
        public static IAnalyticsSyncRequest CreateSet()
        {
            // A null dictionary yields a Set request with an empty Parameters dictionary.
            return CreateSet((IDictionary<string, object>)null);
        }

        public static IAnalyticsSyncRequest CreateSet(string key, object parameter)
        {
            return CreateRequestInternal(AnalyticsManager.PlayerDataAction.Set, key, parameter);
        }

        public static IAnalyticsSyncRequest CreateSet(IDictionary<string, object> parameters)
        {
            return CreateRequestInternal(AnalyticsManager.PlayerDataAction.Set, parameters);
        }

        // ---------------------------------------
        // Set once
        // ---------------------------------------
        public static IAnalyticsSyncRequest CreateSetOnce()
        {
            return CreateSetOnce((IDictionary<string, object>)null);
        }

        public static IAnalyticsSyncRequest CreateSetOnce(string key, object parameter)
        {
            return CreateRequestInternal(AnalyticsManager.PlayerDataAction.Set_Once, key, parameter);
        }

        public static IAnalyticsSyncRequest CreateSetOnce(IDictionary<string, object> parameters)
        {
            return CreateRequestInternal(AnalyticsManager.PlayerDataAction.Set_Once, parameters);
        }

        // ---------------------------------------
        // Union
        // ---------------------------------------
        public static IAnalyticsSyncRequest CreateUnion()
        {
            return CreateUnion((IDictionary<string, object>)null);
        }

        public static IAnalyticsSyncRequest CreateUnion(string key, object parameter)
        {
            // A single Union value is still wrapped, so CreateUnion("badges", "gold") stores new
            // object[] { "gold" } under "badges".
            return CreateRequestInternal(AnalyticsManager.PlayerDataAction.Union, key, parameter);
        }

        public static IAnalyticsSyncRequest CreateUnion(IDictionary<string, object> parameters)
        {
            return CreateRequestInternal(AnalyticsManager.PlayerDataAction.Union, parameters);
        }

        // ---------------------------------------
        // Add
        // ---------------------------------------
        public static IAnalyticsSyncRequest CreateAdd()
        {
            return CreateAdd((IDictionary<string, object>) null);
        }

        public static IAnalyticsSyncRequest CreateAdd(string key, object parameter)
        {
            return CreateRequestInternal(AnalyticsManager.PlayerDataAction.Add, key, parameter);
        }

        public static IAnalyticsSyncRequest CreateAdd(IDictionary<string, object> parameters)
        {
            return CreateRequestInternal(AnalyticsManager.PlayerDataAction.Add, parameters);
        }

        // ---------------------------------------
        // Append
        // ---------------------------------------
        public static IAnalyticsSyncRequest CreateAppend()
        {
            return CreateAppend((IDictionary<string, object>)null);
        }

        public static IAnalyticsSyncRequest CreateAppend(string key, object parameter)
        {
            return CreateRequestInternal(AnalyticsManager.PlayerDataAction.Append, key, parameter);
        }

        public static IAnalyticsSyncRequest CreateAppend(IDictionary<string, object> parameters)
        {
            return CreateRequestInternal(AnalyticsManager.PlayerDataAction.Append, parameters);
        }

        private static IAnalyticsSyncRequest CreateRequestInternal(AnalyticsManager.PlayerDataAction action, string key, object parameter)
        {
            // The pair is dropped without warning if the key is null or empty or the value is
            // null. For example, CreateSet("level", null) returns a Set request with no
            // parameters.
            if (!string.IsNullOrEmpty(key) && parameter != null)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add(key, parameter);

                // Reuses the dictionary path so single values get the same handling as bulk ones.
                return CreateRequestInternal(action, parameters);
            }

            return CreateRequestInternal(action, null);
        }

        private static IAnalyticsSyncRequest CreateRequestInternal(AnalyticsManager.PlayerDataAction action, IDictionary<string, object> parameters)
        {
            // Each call builds a new request; nothing is cached or shared between callers.
            AnalyticsSyncRequest request = new AnalyticsSyncRequest(action);

            // Skips AddRange for a null or empty dictionary, leaving the request's own empty
            // dictionary.
            if (parameters != null && parameters.Count > 0)
            {
                request.AddRange(parameters);
            }

            return request;
        }
    }
}
