/*
 * Gets referral information and delivers it to a caller as a dictionary. ParseHttpParams clears
 * the previous result, stores the callback and passes this object's name to GetHttpParamsInternal.
 * GetHttpGetParamsCallback receives a dot-separated string, builds an adnet/adref dictionary and
 * hands it to the stored callback. One callback is held at a time; each new request replaces it.
 */
using JellyTools;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PirateKings.Managers.Analytics
{
    public class WebReferralManager : MonoBehaviour
    {
        private const string GET_REFERRAL_JS_FUNCTION_NAME = "GetReferral";
        /// <summary>
        /// Its value matches the name of the private callback method below.
        /// </summary>
        private const string GET_REFERRAL_JS_CALLBACK_FUNCTION_NAME_S = "GetHttpGetParamsCallback";

        public Action<Dictionary<string, string>> _resultCallback;

        private Dictionary<string, string> _result;

        private string _gameObjectName;

        private void Awake()
        {
            // The name is captured in Awake, so calling ParseHttpParams before Awake passes null.
            _gameObjectName = this.name;
        }

        public void ParseHttpParams(Action<Dictionary<string, string>> resultCallback)
        {
            // Cleared so a result from an earlier request is never delivered to the new callback.
            _result = null;
            _resultCallback = resultCallback;

            GetHttpParamsInternal(_gameObjectName);
        }

        private void GetHttpParamsInternal(string callbackGameObjectName)
        {
        }

        private void GetHttpGetParamsCallback(string referrals)
        {
            JellyServiceLocator.TraceLogManager.WriteEntry("WebReferralManager::GetHttpGetParamsCallback() referrals=" + referrals, "Main");

            try
            {
                // "fb.summer" gives adnet "fb" and adref "summer". "a.b.c" keeps only the first
                // two parts. A null string, an empty string, or one without a dot leaves the
                // result null.
                if (string.IsNullOrEmpty(referrals) == false)
                {
                    string[] arrParmS = referrals.Split('.');
                    if (arrParmS.Length > 1)
                    {

                        _result = new Dictionary<string, string>
                        {
                            { "adnet", arrParmS[0]},
                            { "adref", arrParmS[1]},

                        };
                    }
                }
            }
            catch
            {
                // Any exception while parsing is swallowed, and the callback receives null.
                _result = null;
            }
            finally
            {
                JellyServiceLocator.TraceLogManager.WriteEntry("WebReferralManager::GetHttpGetParamsCallback() finally section", "Main");

                // Runs in finally, so a stored callback is called exactly once per callback,
                // whether parsing succeeded, failed or found nothing.
                if (_resultCallback != null)
                {
                    JellyServiceLocator.TraceLogManager.WriteEntry("WebReferralManager::GetHttpGetParamsCallback() _resultCallback called", "Main");
                    _resultCallback(_result);
                }
                else
                {
                    JellyServiceLocator.TraceLogManager.WriteEntry("WebReferralManager::GetHttpGetParamsCallback() _resultCallback NOT called", "Main");
                }
            }
        }
    }
}
