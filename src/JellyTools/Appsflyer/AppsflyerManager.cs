/*
 * Wraps the AppsFlyer SDK. After injection, Initialize sets the dev key and app id, reports the
 * launch and registers this object as the listener for conversion data. Callers ask for the
 * attribution through ProcessConversionData: a cached success is handed over at once, and
 * otherwise the callback waits in a queue. The queue is emptied by the SDK's success or failure
 * callback, or by a timeout error after 15 seconds. Only a success is cached, so after a failure
 * or a timeout the next request waits again.
 */
using System;
using System.Collections.Generic;
using PirateKings.Framework.Helpers;
using PirateKings.Framework.Services;
using UnityEngine;

namespace JellyTools.Appsflyer
{
    /// <summary>
    /// Starts the AppsFlyer SDK with the build's dev key and app id, reports the app launch and marketing events,
    /// and hands the install attribution (conversion data AppsFlyer delivers) to whoever asks for it; when AppsFlyer gives
    /// none within the timeout, the answer is an error.
    /// </summary>
    public class AppsflyerManager : IAppsflyerManager, IAppsFlyerConversionData
    {
        private const float CONVERSION_DATA_TIMEOUT_SECONDS = 15f;

        /// <summary>
        /// Callbacks still waiting for the attribution; HandOut empties this queue.
        /// </summary>
        private readonly List<Action<AppsflyerConversionData>> _conversionDataCallbacks = new List<Action<AppsflyerConversionData>>();
        /// <summary>
        /// True from the first queued request until something is handed out, so only one timeout
        /// runs for each wait.
        /// </summary>
        private bool _isWaitingForConversionData;
        /// <summary>
        /// Set only on success, and after that every request is answered at once.
        /// </summary>
        private AppsflyerConversionData _conversionData;

        [Inject]
        public IPirateKingsConfigurationManager GameConfig { get; set; }

        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        public bool IsInitialized { get; private set; }

        public string AppsflyerId
        {
            // Until Initialize has run this gives an empty string, so the SDK is never asked
            // before it has a key.
            get { return IsInitialized ? global::AppsFlyer.getAppsFlyerId() : string.Empty; }
        }

        [PostConstruct]
        public void Initialize()
        {
            global::AppsFlyer.setAppsFlyerKey(GameConfig.AppsFlyerId);
            // On iPhone the app id is the Apple id, and on every other platform it is the bundle
            // id.
            global::AppsFlyer.setAppID(Application.platform == RuntimePlatform.IPhonePlayer ? GameConfig.AppleId : GameConfig.BuildBundleId);
            global::AppsFlyer.trackAppLaunch();
            // This object is passed in as the listener, so the SDK calls back
            // onConversionDataSuccess or onConversionDataFail.
            global::AppsFlyer.getConversionData(this);
            IsInitialized = true;
            Debugger.Log("AppsflyerManager | initialized");
        }

        public void TrackRichEvent(string eventName, Dictionary<string, string> eventValues)
        {
            Debugger.Log("AppsflyerManager | event " + eventName);
            global::AppsFlyer.trackRichEvent(eventName, eventValues);
        }

        public void ProcessConversionData(Action<AppsflyerConversionData> callback)
        {
            if (_conversionData != null)
            {
                callback(_conversionData);
                return;
            }
            _conversionDataCallbacks.Add(callback);
            // Only the first request of a wait starts a timer; later requests just join the queue.
            if (!_isWaitingForConversionData)
            {
                _isWaitingForConversionData = true;
                CoroutineService.WaitFor(OnConversionDataTimeout, CONVERSION_DATA_TIMEOUT_SECONDS);
            }
        }

        public void onConversionDataSuccess(string conversionData)
        {
            _conversionData = new AppsflyerConversionData { RawConversionData = conversionData };
            HandOut(_conversionData);
        }

        public void onConversionDataFail(string error)
        {
            // A failure is handed to the callbacks now waiting but is not cached.
            HandOut(new AppsflyerConversionData { IsError = true, Error = error });
        }

        private void OnConversionDataTimeout()
        {
            // If data was already handed out, the flag is cleared and the timer firing later does
            // nothing.
            if (!_isWaitingForConversionData)
            {
                return;
            }
            _isWaitingForConversionData = false;
            var timeoutData = new AppsflyerConversionData
            {
                IsError = true,
                Error = "No conversion data from AppsFlyer after " + CONVERSION_DATA_TIMEOUT_SECONDS + " seconds"
            };

            HandOut(timeoutData);
        }

        private void HandOut(AppsflyerConversionData data)
        {
            _isWaitingForConversionData = false;
            // The queue is copied and cleared before any callback runs. A callback that asks again
            // is therefore queued for the next wait instead of changing the list being walked.
            var callbacks = new List<Action<AppsflyerConversionData>>(_conversionDataCallbacks);
            _conversionDataCallbacks.Clear();
            foreach (var callback in callbacks)
            {
                callback(data);
            }
        }
    }
}
