/// <summary>
/// The game's single entry to the IronSource SDK for app-level calls: IronSource must be told when the app pauses
/// and resumes.
/// </summary>
public static class IronsourceJellyProxy
{
    public static void ReportAppPause(bool isPaused)
    {
        Debugger.Log("IronsourceJellyProxy | app paused: " + isPaused);
        IronSource.Agent.onApplicationPause(isPaused);
    }
}
