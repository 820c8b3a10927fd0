/// <summary>
/// Native extension of the Facebook SDK: whether the Facebook login may switch to the Facebook app ("fast app
/// switch") instead of a web dialog. The choice is kept for the next login.
/// </summary>
public static class FBExtention
{
    private static bool _isFastSwitchEnabled;

    public static void SetFastSwitch(bool isEnabled)
    {
        _isFastSwitchEnabled = isEnabled;
        Debugger.Log("FBExtention | fast app switch: " + isEnabled);
    }
}
