/*
 * Tracker whose app-open and plain-event overrides both end in SendTrackingEvent, with empty value
 * and currency strings. App open is reported under the Launch event name.
 */
using PirateKings;
using UnityEngine;

public class WebTracker : UserTrackerBase
{
    public WebTracker()
    {
    }

    // ---------------------------------------
    // Overrides
    // --------------------------------------- 
    protected override void SendAppOpenEvent()
    {
        SendTrackingEvent(UserTrackingEventType.Launch.ToString(), string.Empty, string.Empty);
    }

    protected override void SendEvent(string eventName)
    {
        SendTrackingEvent(eventName, string.Empty, string.Empty);
    }

    protected override void GetTrackingData()
    {
    }

    private static void SendTrackingEvent(string eventname, string valuestr, string currency = "")
    {
    }
}
