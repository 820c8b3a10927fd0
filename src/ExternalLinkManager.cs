using JellyTools;
using UnityEngine;

/// <summary>
/// Opens the game's pages outside the app in the device's browser or store: support, FAQ, privacy policy, the fan
/// page, any page a promotion names, and the game's own store page. The page addresses come from the login
/// response's dynamic parameters; the store page from the build's bundle id / Apple id.
/// </summary>
public static class ExternalLinkManager
{
    private const string SUPPORT_PAGE_PARAMETER = "SupportPageUrl";
    private const string FAQ_PAGE_PARAMETER = "FAQPageUrl";
    private const string PRIVACY_POLICY_PAGE_PARAMETER = "PrivacyPolicyUrl";
    private const string FAN_PAGE_PARAMETER = "FanPageUrl";

    private const string GOOGLE_PLAY_PAGE_FORMAT = "market://details?id={0}";
    private const string APP_STORE_PAGE_FORMAT = "itms-apps://itunes.apple.com/app/id{0}";

    public static void OpenMainSupportPage()
    {
        OpenPageFromParameter(SUPPORT_PAGE_PARAMETER);
    }

    public static void OpenFAQPage()
    {
        OpenPageFromParameter(FAQ_PAGE_PARAMETER);
    }

    public static void OpenPrivacyPolicyPage()
    {
        OpenPageFromParameter(PRIVACY_POLICY_PAGE_PARAMETER);
    }

    public static void OpenFanPage()
    {
        OpenPageFromParameter(FAN_PAGE_PARAMETER);
    }

    public static void OpenAppInStore()
    {
        var gameConfig = JellyServiceLocator.GameConfig;
        string url = Application.platform == RuntimePlatform.IPhonePlayer
            ? string.Format(APP_STORE_PAGE_FORMAT, gameConfig.AppleId)
            : string.Format(GOOGLE_PLAY_PAGE_FORMAT, gameConfig.BuildBundleId);
        OpenPage(url);
    }

    public static void OpenPage(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            Debugger.Log("ExternalLinkManager | no address to open", Debugger.LogLevelType.Warn);
            return;
        }

        Debugger.Log("ExternalLinkManager | opening " + url);
        Application.OpenURL(url);
    }

    private static void OpenPageFromParameter(string parameterName)
    {
        var loginResponse = LoginResponseContainer.LoginResponse;
        string url = loginResponse == null ? null : loginResponse.GetDynamicParameterByName(parameterName, string.Empty);
        if (string.IsNullOrEmpty(url))
        {
            Debugger.Log("ExternalLinkManager | no address for " + parameterName, Debugger.LogLevelType.Warn);
            return;
        }
        OpenPage(url);
    }
}
