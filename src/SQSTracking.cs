using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

/// <summary>
/// Sends analytics events to the SQS tracking queue whose address the server gives in the login's dynamic parameters
/// (SQSTrackingUrl): each event is one JSON POST with its id, its parameters and the super properties.
/// </summary>
public static class SQSTracking
{
    private const string JSON_CONTENT_TYPE = "application/json";

    private static string _url;

    public static void Init(string url)
    {
        _url = url;
        Debugger.Log("SQSTracking | Init: " + url);
    }

    public static void SendEvent(string eventId, Dictionary<string, object> parameters, Dictionary<string, object> superProperties)
    {
        if (string.IsNullOrEmpty(_url))
        {
            Debugger.Log("SQSTracking | no tracking url, event dropped: " + eventId, Debugger.LogLevelType.Warn);
            return;
        }

        var data = new Dictionary<string, object>();
        data["EventId"] = eventId;
        data["Time"] = DateTime.UtcNow.ToString("o");
        data["Parameters"] = parameters ?? new Dictionary<string, object>();
        data["SuperProperties"] = superProperties ?? new Dictionary<string, object>();

        byte[] body = Encoding.UTF8.GetBytes(JsonUtil.Serialize(data));
        var request = new UnityWebRequest(_url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body));
        request.uploadHandler.contentType = JSON_CONTENT_TYPE;
        request.SendWebRequest();
    }
}
