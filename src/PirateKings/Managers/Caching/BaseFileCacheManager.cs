/*
 * Gives caching managers helpers that start coroutines on a shared helper GameObject, because this
 * class is not a MonoBehaviour, and that write log lines.
 */
using System;
using System.Collections;
using JellyTools.Utils;
using UnityEngine;
using LogLevelType = JellyTools.Logs.LogLevelType;

namespace PirateKings.Managers.Caching
{
    /// <summary>
    /// Base class for file caching managers.
    /// </summary>
    public abstract class BaseFileCacheManager
    {
        #region LOGS
        protected Coroutine StartCoroutineInternal(IEnumerator coroutineBody)
        {
            return JBMonoHelper.HelperGameObject.StartCoroutine(coroutineBody);
        }

        protected void LogTrace(string message)
        {
            JellyTools.Logs.JellyLog.Log(message, LogLevelType.Log);
        }

        protected void LogException(string message, Exception e = null)
        {
            if (e != null)
            {
                // The exception's message is appended to the text, and both helpers log at the
                // plain Log level.
                message = $"{message}. Exception: {e.Message}";
            }
            JellyTools.Logs.JellyLog.Log(message, LogLevelType.Log);
        }
        #endregion LOG

    }
}
