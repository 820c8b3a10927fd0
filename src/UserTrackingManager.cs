/// <summary>
/// Wraps one UserTrackerBase, which the constructor sets to an AppsFlyerTracker. Each Report method
/// returns silently if the tracker is null and otherwise delegates the call to it, keeping its
/// arguments. ReportInAppPurchase adds a fixed USD currency code.
/// </summary>
public class UserTrackingManager
{
    private const string USD_CURRENCY_CODE = "USD";
    
    public float APPS_FLYER_TIMEOUT_SECONDS = 15;

    private UserTrackerBase _userTracker;
    private bool _isInitialized;

    public UserTrackingManager()
    {
        //in runtime, initialize the correct tracker
        _userTracker = new PirateKings.Framework.Services.AppsFlyerTracker();
    }

    public void ReportIslandFinish(int finishedIslandLevel)
    {
        // Every Report method repeats this guard, so a null tracker turns all reporting into
        // no-ops.
        if (_userTracker == null)
        {
            return;
        }
        _userTracker.ReportIslandFinish(finishedIslandLevel);
    }

    public void ReportFBConnect()
    {
        if (_userTracker == null)
        {
            return;
        }
        _userTracker.ReportFBConnect();
    }

    public void ReportSessionStart(string secretKey)
    {
        if (_userTracker == null)
        {
            return;
        }
        _userTracker.ReportSessionStart(secretKey);
    }

    public void ReportPirateBought()
    {
        if (_userTracker == null)
        {
            return;
        }
        _userTracker.ReportPirateBought();
    }

    public void ReportInAppPurchase(string price)
    {
        if (_userTracker == null)
        {
            return;
        }
        // The currency is always USD. The price stays a string until the tracker parses it for
        // Facebook.
        _userTracker.ReportInAppPurchase(price, USD_CURRENCY_CODE);
    }

    public void ReportTutorialEnd()
    {
        if (_userTracker == null)
        {
            return;
        }
        _userTracker.ReportTutorialEnd();
    }

    public void ReportInviteSent(int numberOfInvites)
    {
        if (_userTracker == null)
        {
            return;
        }
        _userTracker.ReportInvitesSent(numberOfInvites);
    }

    public void ReportAppOpen()
    {
        if (_userTracker == null)
        {
            return;
        }
        _userTracker.ReportAppOpened();
    }
}
