/*
 * Relays friend-list clicks to listeners: each Report method raises the event of the same name and
 * passes on the row's view data unchanged. Field-like events can only be raised inside their own
 * class, so senders call the Report methods and listeners attach to the events. Nothing else is
 * stored.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.Views.FriendsConnect;

namespace PirateKings.Game.Events
{
    public class FriendsConnectorEventBus : IFriendsConnectorEventBus
    {
        public event Action<MyMatiesViewData> MyMatiesListItemDeleteClicked;
        public void ReportMyMatiesListItemDeleteClicked(MyMatiesViewData data)
        {
            MyMatiesListItemDeleteClicked.SafeInvoke(data);
        }

        public event Action<MyMatiesViewData> RemovePlayerConfirmedClicked;
        public void ReportRemovePlayerConfirmedClicked(MyMatiesViewData data)
        {
            RemovePlayerConfirmedClicked.SafeInvoke(data);
        }

        public event Action<MatiesRequestViewData> RequestNayButtonClicked;
        public void ReportRequestNayButtonClicked(MatiesRequestViewData data)
        {
            RequestNayButtonClicked.SafeInvoke(data);
        }

        public event Action<MatiesRequestViewData> RequestAyeButtonClicked;
        public void ReportRequestAyeButtonClicked(MatiesRequestViewData data)
        {
            RequestAyeButtonClicked.SafeInvoke(data);
        }
    }
}
