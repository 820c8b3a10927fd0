/*
 * Keeps the latest gift data from the server and a reactive flag for new gifts. After injection,
 * OnPostConstuct subscribes to every server response and copies PlayerState.HasNewGifts into
 * HasNewGifts. When gifting is enabled, GetGiftData sends at most one request at a time. It keeps
 * a valid response, or null otherwise, then calls the caller's callback and GiftDataReceived. When
 * gifting is off, the callback gets an OK response built locally and GiftDataReceived is not
 * raised.
 */
using System;
using CI.TQClient;
using JellyTools.Extensions;
using PirateKings.Managers;
using PirateKings.Managers.Analytics;
using UniRx;
using UnityEngine;

namespace PirateKings.Managers.Gifting
{
    public class GiftDataManager
    {
        public event Action GiftDataReceived;
        
        private bool _isDataRequestInProgress;

        public GiftDataManager()
        {
            HasNewGifts = new ReactiveProperty<bool>(false);
        }
        
        [Inject]
        public CKMClient CkmClient { get; set; }

        public ReactiveProperty<bool> HasNewGifts { get; private set; }
        public GetGiftDataResponse GetGiftDataResponse { get; private set; }

        private void HandleGenericResponse(BaseServerResponse response)
        {
            // Responses without player state leave the flag at its previous value.
            if (response.PlayerState == null)
            {
                return;
            }
            
            HasNewGifts.Value = response.PlayerState.HasNewGifts;
        }

        /// <summary>
        /// Requires CkmClient to have been injected already, since it subscribes on it.
        /// </summary>
        [PostConstruct]
        public void OnPostConstuct()
        {
            CkmClient.OnServerResponse += HandleGenericResponse;
        }
        
        public void GetGiftData(Action<GetGiftDataResponse> callback = null)
        {
            if (LoginResponseContainer.LoginResponse.Variables.gifting_enabled)
            {
                //Preventing spamming!
                if (_isDataRequestInProgress)
                {
                    return;
                }

                _isDataRequestInProgress = true;
                CkmClient.GetGiftData(response =>
                {
                    if (response.IsValid)
                    {
                        GetGiftDataResponse = response;
                        AnalyticsManager.SetGiftsSendableIds(response.GiftBoxes);
                    }
                    else
                    {
                        GetGiftDataResponse = null;
                    }

                    callback.SafeInvoke(response);
                    GiftDataReceived.SafeInvoke();
                    // Cleared only after both callbacks have run, so a call made from inside them
                    // is dropped too.
                    _isDataRequestInProgress = false;
                });
            }
            else
            {
               callback.SafeInvoke(new GetGiftDataResponse{ErrorCode = ErrorCodeType.OK});
            }
        }
    }
}
