using JellyTools;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views.FriendsConnect
{
    /// <summary>
    /// A matie in the MATEYS list: his name and a delete button, which asks to remove him (the remove friend popup).
    /// </summary>
    public class MyMatiesListItemView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _friendName;

        private MyMatiesViewData _data;

        public void Init(MyMatiesViewData data)
        {
            _data = data;
            _friendName.text = data.SimplePlayer.Name;
        }

        // Button click (UI event)
        public void OnDeleteButtonClicked()
        {
            JellyServiceLocator.FriendsConnectorEventBus.ReportMyMatiesListItemDeleteClicked(_data);
        }
    }
}
