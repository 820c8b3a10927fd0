/*
 * Forwards Unity log messages to a remote log address taken from prelogin data. InitLogger stores
 * the data and, on its first non-null call, subscribes OnLogMessageReceived to
 * Application.logMessageReceived. Each message then passes a level filter and an ignored-phrase
 * filter before SendReport posts it as JSON. Later InitLogger calls swap in new data without
 * subscribing a second time, and nothing in this class unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Web_Service.ServerObjects;
using JellyTools;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Reports the game's errors to the log server named in the prelogin data: each Unity log message at or above the
/// prelogin data's level (and without an ignored phrase) is posted as JSON, with the trace log when the data asks for it.
/// </summary>
public class ErrorReportingManager
{
    /// <summary>
    /// Null until the first non-null InitLogger call. The handler reads the address, level and
    /// limits from it each time a message arrives, so replacing it takes effect on the next
    /// message.
    /// </summary>
    private PreloginData _preloginData;
    /// <summary>
    /// Blocks re-entry: anything logged while a report is built would raise the same Unity event
    /// and recurse into the handler.
    /// </summary>
    private bool _isReporting;

    public bool IsInitialized
    {
        get { return _preloginData != null; }
    }

    public void InitLogger(PreloginData preloginData)
    {
        // A null argument is ignored, leaving any earlier data and the subscription in place.
        if (preloginData == null)
        {
            return;
        }

        // Subscribes only while no data was stored yet, so repeated calls never register the
        // handler twice.
        if (_preloginData == null)
        {
            Application.logMessageReceived += OnLogMessageReceived;
        }

        _preloginData = preloginData;
        Debugger.Log(string.Format("ErrorReportingManager: reporting {0} and above to {1}", preloginData.LogLevel, preloginData.LogURL));
    }

    private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
    {
        if (_isReporting || _preloginData == null || string.IsNullOrEmpty(_preloginData.LogURL))
        {
            return;
        }

        PreloginData.LogLevelType level = ToLogLevel(type);
        // Level None turns reporting off. Otherwise the check relies on the numeric order of
        // LogLevelType, dropping any message whose mapped level sorts below the configured one.
        if (_preloginData.LogLevel == PreloginData.LogLevelType.None || level < _preloginData.LogLevel || ShouldIgnore(condition))
        {
            return;
        }

        _isReporting = true;
        try
        {
            SendReport(condition, stackTrace, level);
        }
        finally
        {
            _isReporting = false;
        }
    }

    private void SendReport(string condition, string stackTrace, PreloginData.LogLevelType level)
    {
        string message = condition ?? string.Empty;
        // Only the message is cut, to MaxLogMessageLength characters; a limit of 500 keeps the
        // first 500 characters of an 800-character message. The stack trace is sent whole.
        if (message.Length > _preloginData.MaxLogMessageLength)
        {
            message = message.Substring(0, _preloginData.MaxLogMessageLength);
        }

        var report = new JObject
        {
            ["GameId"] = _preloginData.GameId,
            ["Level"] = level.ToString(),
            ["Message"] = message,
            ["StackTrace"] = stackTrace ?? string.Empty,
            ["Platform"] = Application.platform.ToString(),
            ["DeviceId"] = JellyUniqueIdentifierUtil.GetUniqueIdentifier(),
            ["Time"] = DateTime.UtcNow.ToString("o"),
        };

        // The trace log is attached only to exceptions, and only when the prelogin data asks for
        // it.
        if (level == PreloginData.LogLevelType.Exception && _preloginData.TraceLogSendOnException)
        {
            report["TraceLog"] = JellyServiceLocator.TraceLogManager.GetLog();
        }

        var request = new UnityWebRequest(_preloginData.LogURL, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(report.ToString())));
        request.SetRequestHeader("Content-Type", "application/json");
        // The request is started without waiting for or reading the reply, so the handler returns
        // at once.
        request.SendWebRequest();
    }

    private bool ShouldIgnore(string condition)
    {
        if (string.IsNullOrEmpty(condition) || _preloginData.IgnoredLogPhrases == null)
        {
            return false;
        }

        // Both sides are lowered with the invariant culture, making this a case-insensitive
        // substring test. Empty phrases are skipped because every string contains the empty
        // string.
        string lowerCondition = condition.ToLowerInvariant();
        foreach (string phrase in _preloginData.IgnoredLogPhrases)
        {
            if (!string.IsNullOrEmpty(phrase) && lowerCondition.Contains(phrase.ToLowerInvariant()))
            {
                return true;
            }
        }

        return false;
    }

    private static PreloginData.LogLevelType ToLogLevel(LogType type)
    {
        switch (type)
        {
            case LogType.Exception:
                return PreloginData.LogLevelType.Exception;
            // Assert is reported as Error; Log and any other type fall to the default Log level.
            case LogType.Error:
            case LogType.Assert:
                return PreloginData.LogLevelType.Error;
            case LogType.Warning:
                return PreloginData.LogLevelType.Warn;
            default:
                return PreloginData.LogLevelType.Log;
        }
    }
}
