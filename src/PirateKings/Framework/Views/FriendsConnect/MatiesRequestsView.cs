using System;
using System.Collections.Generic;
using JellyTools.Extensions;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views.FriendsConnect
{
    /// <summary>
    /// The REQUESTS tab of the maties screen: the list of friend requests (answered ones leave it), its count,
    /// a loading state and an "invite more" button.
    /// </summary>
    public class MatiesRequestsView : View
    {
        [SerializeField] private MatiesRequestsListView _requestsList;
        [SerializeField] private GameObject _loadingState;
        [SerializeField] private GameObject _noRequestsState;
        [SerializeField] private TextMeshProUGUI _totalRequestsCountText;

        private List<MatiesRequestViewData> _requests;

        public event Action InviteMoreButtonClicked;

        public void SetLoadingState()
        {
            _loadingState.SetActive(true);
            _noRequestsState.SetActive(false);
            _requestsList.gameObject.SetActive(false);
        }

        public void InitializeRequestsList(List<MatiesRequestViewData> requests)
        {
            _requests = requests;
            _loadingState.SetActive(false);
            _noRequestsState.SetActive(requests.Count == 0);
            _requestsList.gameObject.SetActive(requests.Count > 0);
            _requestsList.Init(requests);
            SetTotalRequestsCount(requests.Count);
        }

        // An answered request leaves the list (MatiesRequestsMediator calls this after an aye or a nay)
        public void RefreshTotalRequestsCountText()
        {
            if (_requests == null)
            {
                return;
            }
            _requestsList.RefreshItems();
            SetTotalRequestsCount(_requests.Count);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        // Button click (UI event)
        public void OnInviteMoreButtonClicked()
        {
            InviteMoreButtonClicked.SafeInvoke();
        }

        private void SetTotalRequestsCount(int count)
        {
            _totalRequestsCountText.text = count.ToString();
        }
    }
}
