using System;
using System.Collections;
using Newtonsoft.Json;

/// <summary>
/// JSON helpers used for the server communication and for local saves.
/// </summary>
public static class JsonUtil
{
    /// <summary>
    /// Serializes an object into a JSON string.
    /// </summary>
    public static string Serialize(object data)
    {
        return JsonConvert.SerializeObject(data);
    }

    /// <summary>
    /// Deserializes a JSON string into an object of type T.
    /// </summary>
    public static T Deserialize<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }

    /// <summary>
    /// Parses JSON data and hands the object to the callback; the callback gets null (default) when the
    /// data can't be parsed.
    /// </summary>
    public static IEnumerator LoadJsonData<T>(string json, Action<T> callback)
    {
        T data = default(T);

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                data = Deserialize<T>(json);
            }
            catch (Exception e)
            {
                Debugger.Log("JsonUtil: couldn't parse " + typeof(T).Name + ": " + e.Message, Debugger.LogLevelType.Error);
                data = default(T);
            }
        }
        else
        {
            Debugger.Log("JsonUtil: empty data for " + typeof(T).Name, Debugger.LogLevelType.Error);
        }

        if (callback != null)
        {
            callback(data);
        }

        yield break;
    }
}
