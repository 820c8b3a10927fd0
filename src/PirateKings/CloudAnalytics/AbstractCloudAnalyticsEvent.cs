using System.Collections.Generic;

namespace PirateKings.CloudAnalytics
{
    /// <summary>
    /// A step of the boot funnel reported to the cloud analytics server: its name (CloudAnalyticsEventNames) and the
    /// properties it carries besides the super properties.
    /// </summary>
    public abstract class AbstractCloudAnalyticsEvent
    {
        protected AbstractCloudAnalyticsEvent(string eventName)
        {
            EventName = eventName;
            Properties = new Dictionary<string, object>();
        }

        public string EventName { get; private set; }

        public Dictionary<string, object> Properties { get; private set; }

        public override string ToString()
        {
            return EventName;
        }
    }
}
