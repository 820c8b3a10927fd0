using System;
using System.Collections;
using Assets.Scripts.Web_Service.ServerObjects;
using JellyTools;
using UnityEngine.Networking;

/// <summary>
/// Loads the prelogin data (logging, Facebook, language flags, the server override...) from the configured address
/// before the game logs in. When it can't be loaded the defaults are used (IsDefaultValues).
/// </summary>
public class PreloginManager
{
    private const int REQUEST_TIMEOUT_SECONDS = 10;

    public PreloginManager()
    {
        PushNotificationDeepLinkHandler = new PushNotificationDeepLinkHandler();
    }

    public PreloginData Data { get; private set; }

    /// <summary>
    /// The push notification the game was opened from, if any.
    /// </summary>
    public PushNotificationDeepLinkHandler PushNotificationDeepLinkHandler { get; private set; }

    public IEnumerator LoadPreloginData(Action<bool, PreloginData> callback)
    {
        string address = JellyServiceLocator.GameConfig.PreloginDataAddress;
        PreloginData preloginData = null;

        if (string.IsNullOrEmpty(address))
        {
            Debugger.Log("PreloginManager: no prelogin data address, using defaults", Debugger.LogLevelType.Warn);
        }
        else
        {
            var request = UnityWebRequest.Get(address);
            request.timeout = REQUEST_TIMEOUT_SECONDS;
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                Debugger.Log("PreloginManager: couldn't load the prelogin data: " + request.error, Debugger.LogLevelType.Error);
            }
            else
            {
                yield return JsonUtil.LoadJsonData<PreloginData>(request.downloadHandler.text, data => preloginData = data);
            }

            request.Dispose();
        }

        bool didLoad = preloginData != null;
        if (!didLoad)
        {
            preloginData = new PreloginData { IsDefaultValues = true };
        }

        Data = preloginData;
        Debugger.Log("PreloginManager: prelogin data " + (didLoad ? "loaded" : "defaults"));

        if (callback != null)
        {
            callback(didLoad, preloginData);
        }
    }
}
