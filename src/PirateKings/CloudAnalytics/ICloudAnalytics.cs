/*
 * Sends analytics events to a server address that is given at Initialize and can be changed later.
 * Super properties can be added or updated by key.
 */
namespace PirateKings.CloudAnalytics
{
    public interface ICloudAnalytics
    {
        bool IsFeatureOn { get; set; }

        void Initialize(string baseServerAddress);
        void ChangeAnalyticsServerAddress(string newAddress);
        void SendEvent(AbstractCloudAnalyticsEvent eventToLog);
        void AddUpdateSuperProperty(string propertyKey, string propertyValue);
    }
}
