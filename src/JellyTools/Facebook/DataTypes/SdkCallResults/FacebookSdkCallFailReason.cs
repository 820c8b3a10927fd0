namespace JellyTools.Facebook.DataTypes.SdkCallResults
{
    /// <summary>
    /// Why a call to the Facebook SDK did not succeed.
    /// </summary>
    public enum FacebookSdkCallFailReason
    {
        None,
        SdkIsNotInitialized,
        NotLoggedIn,
        Cancelled,
        CriticalPermissionNotGranted,
        ApiError,
        NotSupported
    }
}
