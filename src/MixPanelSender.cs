/*
 * Sends analytics calls to Mixpanel. Events carry the current AnalyticsManager.SuperProperties,
 * and transactions pass straight through. Player-profile updates go out as engage calls. Both
 * profile paths translate PlayerDataAction into Mixpanel.EngageOptions the same way:
 * OnDataSyncRequested takes a request object, and OnPlayerDataChange takes a raw dictionary.
 * Stopping a timed event does nothing here.
 */
using System;
using System.Collections.Generic;
using PirateKings.Managers.Analytics;

public class MixPanelSender : AbstarctAnalyticsSender
{
    public MixPanelSender()
    {
    }

    public override void OnPlayerTransaction(DateTime time, float price)
    {
        Mixpanel.SendTransaction(time, price);
    }

    public override void OnDataSyncRequested(IAnalyticsSyncRequest request)
    {
        Mixpanel.EngageOptions analyticsAction = ConvertToEngageOption(request.Action);
        // The request's Parameters are passed as they are, so Union values arrive already wrapped
        // in arrays by AnalyticsSyncRequest.
        Mixpanel.SendEngage(analyticsAction, request.Parameters);
    }

    private Mixpanel.EngageOptions ConvertToEngageOption(AnalyticsManager.PlayerDataAction analyticsAction)
    {
        // Set and any action not listed fall back to set. For example, Union maps to union, while
        // Set reaches the default and stays set.
        Mixpanel.EngageOptions action = Mixpanel.EngageOptions.set;

        switch (analyticsAction)
        {
            case AnalyticsManager.PlayerDataAction.Set_Once:
                action = Mixpanel.EngageOptions.set_once;
                break;
            case AnalyticsManager.PlayerDataAction.Add:
                action = Mixpanel.EngageOptions.add;
                break;
            case AnalyticsManager.PlayerDataAction.Append:
                action = Mixpanel.EngageOptions.append;
                break;
            case AnalyticsManager.PlayerDataAction.Union:
                action = Mixpanel.EngageOptions.union;
                break;
            default:
                break;
        }

        return action;
    }

    //NOTE: use OnDataSyncRequested and not OnPlayerDataChange
    public override void OnPlayerDataChange(AnalyticsManager.PlayerDataAction action, Dictionary<string, object> parameters)
    {
        // Uses the same mapping as ConvertToEngageOption, written inline.
        Mixpanel.EngageOptions analyticsAction = Mixpanel.EngageOptions.set;

        switch (action)
        {
            case AnalyticsManager.PlayerDataAction.Set_Once:
                analyticsAction = Mixpanel.EngageOptions.set_once;
                break;
            case AnalyticsManager.PlayerDataAction.Add:
                analyticsAction = Mixpanel.EngageOptions.add;
                break;
            case AnalyticsManager.PlayerDataAction.Append:
                analyticsAction = Mixpanel.EngageOptions.append;
                break;
            case AnalyticsManager.PlayerDataAction.Union:
                analyticsAction = Mixpanel.EngageOptions.union;
                break;
            default:
                break;
        }

        Mixpanel.SendEngage(analyticsAction, parameters);
    }

    public override void OnStopTimedEvent(string eventId, Dictionary<string, object> parameters)
    {
        // Timed events get no separate stop call from this sender.
        return;
    }

    public override void OnEvent(string eventId, bool isTimed, Dictionary<string, object> parameters)
    {
        // isTimed is not used; every event is sent the same way, together with the current super
        // properties.
        Mixpanel.SendEvent(eventId, parameters, AnalyticsManager.SuperProperties);
    }
}
