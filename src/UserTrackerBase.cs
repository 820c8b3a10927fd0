/// <summary>
/// Base for user tracking. Each public Report method builds an event name and parameters, reports
/// to the Facebook service from JellyServiceLocator, and forwards to the virtual hooks SendEvent,
/// SendRichEvent and SendAppOpenEvent. The base versions of those hooks are empty, so without
/// overrides only the Facebook reports go out. Event names come from UserTrackingEventType member
/// names via ToString, so renaming a member changes the reported name.
/// </summary>
public class UserTrackerBase
{
    /// <summary>
    /// Parameter key under which ReportSessionStart sends the key it receives.
    /// </summary>
    private const string SESSION_START_CKID_VALUE_KEY = "CKID";

    public enum UserTrackingEventType
    {
        Launch,
        FinishIsland,
        FBConnect,
        Sale,
        TutorialEnded,
        StartGame,
        PirateBought,
        InviteSent,
    }

    public UserTrackerBase()
    {
    }

    protected virtual void SendAppOpenEvent()
    {

    }

    protected virtual void SendEvent(string eventName)
    {

    }

    /// <summary>
    /// None of the Report methods here call it.
    /// </summary>
    protected virtual void GetTrackingData()
    {
    }

    // ---------------------------------------
    // Public
    // --------------------------------------- 
    public void ReportAppOpened()
    {
        // Sends no Facebook event, only the subclass hook.
        this.SendAppOpenEvent();
    }

    public void ReportFBConnect()
    {
        SendRichEvent(UserTrackingEventType.FBConnect.ToString(), new System.Collections.Generic.Dictionary<string, string>());
        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookEvent(UserTrackingEventType.FBConnect.ToString());
    }

    public void ReportInAppPurchase(string price, string currencyCode)
    {
        // The price string goes to the rich event unchanged, but Convert.ToSingle parses it for
        // Facebook using the current culture. Non-numeric text throws FormatException after the
        // rich event has already been sent, and a null price becomes 0.
        SendRichEvent("af_purchase", new System.Collections.Generic.Dictionary<string, string>() { {"af_revenue", price}, {"af_currency", currencyCode } });
        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookEvent(UserTrackingEventType.Sale.ToString(), System.Convert.ToSingle(price));
        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookPurchase(System.Convert.ToSingle(price), currencyCode);
    }

    public void ReportIslandFinish(int islandLevel)
    {
        // An enum formats by name, so island 3 gives "FinishIsland_3". That name goes to Facebook
        // and the SendEvent hook, while Facebook also gets the standard level-achieved event with
        // 3.0 as the value.
        string eventName = string.Format("{0}_{1}", UserTrackingEventType.FinishIsland, islandLevel);

        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookEvent(eventName);
        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookEvent("fb_mobile_level_achieved", (float) islandLevel);

        this.SendEvent(eventName);
    }

    public void ReportSessionStart(string secretKey)
    {
        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookEvent(UserTrackingEventType.StartGame.ToString());
        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookEvent("fb_mobile_activate_app");
        // The value is sent under the CKID key in the StartGame rich event, after the two Facebook
        // events.
        System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>() { { SESSION_START_CKID_VALUE_KEY, secretKey } };
        SendRichEvent(UserTrackingEventType.StartGame.ToString(), parameters);
    }

    public void ReportPirateBought()
    {
        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookEvent(UserTrackingEventType.PirateBought.ToString());
        this.SendEvent(UserTrackingEventType.PirateBought.ToString());
    }

    public void ReportTutorialEnd()
    {
        // The hook runs before the two Facebook events.
        this.SendEvent(UserTrackingEventType.TutorialEnded.ToString());
        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookEvent(UserTrackingEventType.TutorialEnded.ToString());
        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookEvent("fb_mobile_tutorial_completion");
    }

    public void ReportInvitesSent(int numberOfInvites)
    {
        JellyTools.Logs.JellyLog.Log(string.Format("[User Tracker] sending invite sent event with: {0} invites", numberOfInvites), JellyTools.Logs.LogLevelType.Trace);
        System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>() { { "NumberOfInvites", numberOfInvites.ToString() } };
        JellyTools.JellyServiceLocator.PirateKingsFacebook.ReportFacebookEvent(UserTrackingEventType.InviteSent.ToString(), (float)numberOfInvites);
        // The count is sent as a string in the rich event and as a float value to Facebook.
        SendRichEvent(UserTrackingEventType.InviteSent.ToString(), parameters);
    }

    /// <summary>
    /// Receives a single event name despite the plural parameter name.
    /// </summary>
    protected virtual void SendRichEvent(string EventNames, System.Collections.Generic.Dictionary<string, string> values)
    {
    }
}
