using System;
using System.Collections.Generic;

namespace JellyTools.Appsflyer
{
    /// <summary>
    /// Install attribution and marketing events through AppsFlyer.
    /// </summary>
    public interface IAppsflyerManager
    {
        bool IsInitialized { get; }
        string AppsflyerId { get; }

        void TrackRichEvent(string eventName, Dictionary<string, string> eventValues);
        void ProcessConversionData(Action<AppsflyerConversionData> callback);
    }
}
