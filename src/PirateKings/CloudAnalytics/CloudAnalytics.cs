using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace PirateKings.CloudAnalytics
{
    /// <summary>
    /// Boot-funnel telemetry: each step of the start (prelogin data, Facebook init, login, scene loading...) is posted
    /// as JSON to the cloud analytics server together with the super properties (device, session, version,
    /// platform, Facebook ids). Nothing is sent unless the prelogin data turns the feature on (IsFeatureOn); with no
    /// server address the events are dropped.
    /// </summary>
    public class CloudAnalytics : ICloudAnalytics
    {
        private const string JSON_CONTENT_TYPE = "application/json";

        private readonly Dictionary<string, object> _superProperties = new Dictionary<string, object>();
        private string _serverAddress;

        public bool IsFeatureOn { get; set; }

        public void Initialize(string baseServerAddress)
        {
            _serverAddress = baseServerAddress;
        }

        public void ChangeAnalyticsServerAddress(string newAddress)
        {
            _serverAddress = newAddress;
        }

        public virtual void SendEvent(AbstractCloudAnalyticsEvent eventToLog)
        {
            Send(eventToLog.EventName, eventToLog.Properties);
        }

        public void AddUpdateSuperProperty(string propertyKey, string propertyValue)
        {
            _superProperties[propertyKey] = propertyValue;
        }

        private void Send(string eventName, Dictionary<string, object> properties)
        {
            if (!IsFeatureOn)
            {
                return;
            }

            if (string.IsNullOrEmpty(_serverAddress))
            {
                Debugger.Log("CloudAnalytics | no server address, event dropped: " + eventName, Debugger.LogLevelType.Warn);
                return;
            }

            var allProperties = new Dictionary<string, object>(_superProperties);
            if (properties != null)
            {
                foreach (var property in properties)
                {
                    allProperties[property.Key] = property.Value;
                }
            }

            var data = new Dictionary<string, object>();
            data["EventName"] = eventName;
            data["Time"] = DateTime.UtcNow.ToString("o");
            data["Properties"] = allProperties;

            Debugger.Log("CloudAnalytics | " + eventName);
            byte[] body = Encoding.UTF8.GetBytes(JsonUtil.Serialize(data));
            var request = new UnityWebRequest(_serverAddress, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body));
            request.uploadHandler.contentType = JSON_CONTENT_TYPE;
            request.SendWebRequest();
        }
    }
}
