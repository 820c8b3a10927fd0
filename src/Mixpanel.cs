/*
 * Builds Mixpanel-format payloads for events, profile updates and purchase transactions, and sends
 * each as a JSON POST through UnityWebRequest without waiting for the answer. Event properties are
 * merged from super properties first, then call parameters, then the fixed token, distinct id and
 * time, so on duplicate keys the later source wins. Profile payloads start from CreateEngageData
 * and put the call's data under a dollar-prefixed operation key. The addresses are read from the
 * prelogin data at send time; when that data or the address is missing, the payload is logged and
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Web_Service.ServerObjects;
using JellyTools;
using UnityEngine.Networking;

/// <summary>
/// Mixpanel-style tracking client: events go to the JDP events address, profile (engage) updates and transactions to
/// the JDP people address, both taken from the prelogin data. Each call is one JSON POST, labelled with the project
/// token and the player's distinct id.
/// </summary>
public static class Mixpanel
{
    /// <summary>
    /// The member names are sent exactly as written after a dollar sign, so add becomes "$add" in
    /// the payload.
    /// </summary>
    public enum EngageOptions
    {
        set,
        set_once,
        add,
        append,
        union
    }

    private const string JSON_CONTENT_TYPE = "application/json";

    public static string Token { get; set; }

    public static void SendEvent(string eventId, IDictionary<string, object> parameters, IDictionary<string, object> superProperties)
    {
        var properties = new Dictionary<string, object>();
        if (superProperties != null)
        {
            foreach (var property in superProperties)
            {
                properties[property.Key] = property.Value;
            }
        }
        if (parameters != null)
        {
            foreach (var parameter in parameters)
            {
                properties[parameter.Key] = parameter.Value;
            }
        }
        // These are written after the merges, so a parameter named token, distinct_id or time is
        // overwritten.
        properties["token"] = Token;
        properties["distinct_id"] = AnalyticsManager.DistinctID;
        // Whole seconds since the Unix epoch in UTC; for example, one day after the epoch gives
        // 86400.
        properties["time"] = ToUnixSeconds(DateTime.UtcNow);

        var data = new Dictionary<string, object>();
        data["event"] = eventId;
        data["properties"] = properties;

        PreloginData preloginData = GetPreloginData();
        Send(preloginData == null ? null : preloginData.JdpEventsUrl2, data);
    }

    public static void SendEngage(EngageOptions option, IDictionary<string, object> parameters)
    {
        var data = CreateEngageData();
        // A null parameter dictionary still sends the operation, with an empty object.
        data["$" + option] = parameters ?? new Dictionary<string, object>();

        PreloginData preloginData = GetPreloginData();
        Send(preloginData == null ? null : preloginData.JdpPeopleUrl2, data);
    }

    public static void SendTransaction(DateTime time, float price)
    {
        var transaction = new Dictionary<string, object>();
        // Converted to UTC and formatted without a time zone or fractional seconds.
        transaction["$time"] = time.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss");
        transaction["$amount"] = price;

        var transactions = new Dictionary<string, object>();
        // The transaction goes under "$append" below, so it is appended to the profile's
        // "$transactions" property.
        transactions["$transactions"] = transaction;

        var data = CreateEngageData();
        data["$append"] = transactions;

        PreloginData preloginData = GetPreloginData();
        Send(preloginData == null ? null : preloginData.JdpPeopleUrl2, data);
    }

    private static Dictionary<string, object> CreateEngageData()
    {
        var data = new Dictionary<string, object>();
        data["$token"] = Token;
        data["$distinct_id"] = AnalyticsManager.DistinctID;
        data["$ip"] = AnalyticsManager.PublicIP;
        return data;
    }

    private static PreloginData GetPreloginData()
    {
        PreloginManager preloginManager = JellyServiceLocator.PreloginManager;
        return preloginManager == null ? null : preloginManager.Data;
    }

    private static long ToUnixSeconds(DateTime time)
    {
        // The cast truncates the fractional seconds toward zero.
        return (long)(time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    private static void Send(string url, Dictionary<string, object> data)
    {
        if (string.IsNullOrEmpty(url))
        {
            // The whole payload is serialized into the warning, so the dropped data can still be
            // seen in the log.
            Debugger.Log("Mixpanel | no address to send to, dropped: " + JsonUtil.Serialize(data), Debugger.LogLevelType.Warn);
            return;
        }

        byte[] body = Encoding.UTF8.GetBytes(JsonUtil.Serialize(data));
        var request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body));
        request.uploadHandler.contentType = JSON_CONTENT_TYPE;
        request.SendWebRequest();
    }
}
