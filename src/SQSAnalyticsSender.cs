/*
 * Sends only plain events, through SQSTracking, with the current AnalyticsManager.SuperProperties.
 * Sync, transaction, player-data and timed-stop calls all return at once. Init must run first with
 * the key string.
 */
using System;
using System.Collections.Generic;
using PirateKings.Managers.Analytics;

public class SQSAnalyticsSender : AbstarctAnalyticsSender
{
    public SQSAnalyticsSender()
    {
    }

    public override void OnDataSyncRequested(IAnalyticsSyncRequest request)
    {
        return;
    }

    public override void OnPlayerTransaction(DateTime time, float price)
    {
        return;
    }

    public override void OnPlayerDataChange(AnalyticsManager.PlayerDataAction action, Dictionary<string, object> parameters)
    {
        return;
    }

    public override void OnStopTimedEvent(string eventId, Dictionary<string, object> parameters)
    {
        return;
    }

    public override void Init(object initializeParameters)
    {
        // A non-string argument throws InvalidCastException; null passes through as null.
        string key = (string) initializeParameters;
        SQSTracking.Init(key);
    }

    public override void OnEvent(string eventId, bool isTimed, Dictionary<string, object> parameters)
    {
        // isTimed is not used; timed and plain events are sent alike.
        SQSTracking.SendEvent(eventId, parameters, AnalyticsManager.SuperProperties);
    }
}
