/*
 * Fetches AppsFlyer conversion data and records it in analytics. Execute keeps the command
 * retained until the callback arrives. The callback first stores the AppsFlyer id as an analytics
 * super property. It then fails on an error result, or logs the raw attribution data and releases.
 */
using JellyTools.Appsflyer;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Assets.Scripts.Managers;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Signals.Attribution
{
    public class SendAttributionDataCommand : Command
    {
        [Inject]
        public IAppsflyerManager AppsFlyer { get; set; }

        public SendAttributionDataCommand()
        {
            
        }

        public override void Execute()
        {
            Retain();
            AppsFlyer.ProcessConversionData(ProcessAppsFlyerDataData);
        }

        private void ProcessAppsFlyerDataData(AppsflyerConversionData data)
        {
            // Runs before the error check, so the id is stored even when the conversion data
            // reports an error.
            SetSetAppsFlyerId();

            if (data.IsError)
            {
                string log = string.Format(">>> AppsFlyer | initialization error: {0}", data.Error);
                Debugger.Log(log, Debugger.LogLevelType.Error);
                CrashlyticsCustomLogsManager.LogAppsFlyerInitializeFailure(log);
                Fail();
                return;
            }
            
            string validLog = string.Format(">>> AppsFlyer | Attribution data received: [{0}]", data.RawConversionData);
            Debugger.Log(validLog);
            AnalyticsManager.LogPlayerAttribution(data.RawConversionData);
            
            Release();
        }

        private void SetSetAppsFlyerId()
        {
            // With no id available, the super properties are left unchanged.
            if (string.IsNullOrEmpty(AppsFlyer.AppsflyerId))
            {
                return;
            }
            
            // The key is the enum member's name from ToString; an existing entry is overwritten,
            // otherwise a new one is added.
            string appsflyerKey = AnalyticsManager.PlayerData.Ads_AppsFlyerId.ToString();
				
            if (AnalyticsManager.SuperProperties.ContainsKey(appsflyerKey))
            {
                AnalyticsManager.SuperProperties[appsflyerKey] = AppsFlyer.AppsflyerId;
            }
            else
            {
                AnalyticsManager.SuperProperties.Add(appsflyerKey, AppsFlyer.AppsflyerId);
            }
        }
    }
}
