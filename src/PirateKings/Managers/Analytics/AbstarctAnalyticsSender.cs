/*
 * Implements the sender interface with Init as an empty virtual method. Each concrete sender must
 * supply the five abstract handlers: events, timed-event stops, player data changes, transactions
 * and sync requests.
 */
using System;
using System.Collections.Generic;

namespace PirateKings.Managers.Analytics
{
    /// <summary>
    /// Base of the analytics senders: a sender needs no initialisation unless it overrides Init.
    /// </summary>
    public abstract class AbstarctAnalyticsSender : IAnalyticsSender
    {
        /// <summary>
        /// Takes an untyped parameter object that the base ignores; a subclass that overrides this
        /// decides how to read it.
        /// </summary>
        public virtual void Init(object initializeParameters)
        {
        }

        public abstract void OnEvent(string eventId, bool isTimed, Dictionary<string, object> parameters);
        public abstract void OnStopTimedEvent(string eventId, Dictionary<string, object> parameters);
        public abstract void OnPlayerDataChange(AnalyticsManager.PlayerDataAction action, Dictionary<string, object> parameters);
        public abstract void OnPlayerTransaction(DateTime time, float price);
        public abstract void OnDataSyncRequested(IAnalyticsSyncRequest request);
    }
}
