using System;
using System.Collections.Generic;

namespace PirateKings.Managers.Analytics
{
    /// <summary>
    /// An analytics back end: AnalyticsManager multicasts every event, timed event end, player data change,
    /// transaction and profile sync request to each registered sender.
    /// </summary>
    public interface IAnalyticsSender
    {
        void Init(object initializeParameters);
        void OnEvent(string eventId, bool isTimed, Dictionary<string, object> parameters);
        void OnStopTimedEvent(string eventId, Dictionary<string, object> parameters);
        void OnPlayerDataChange(AnalyticsManager.PlayerDataAction action, Dictionary<string, object> parameters);
        void OnPlayerTransaction(DateTime time, float price);
        void OnDataSyncRequested(IAnalyticsSyncRequest request);
    }
}
