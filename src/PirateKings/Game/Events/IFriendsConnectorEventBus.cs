/*
 * Declares the bus for the maties screens' clicks in pairs: each Report method has an event of the
 * same name without "Report", and both carry the same data type.
 */
using System;
using PirateKings.Framework.Views.FriendsConnect;

namespace PirateKings.Game.Events
{
    /// <summary>
    /// Clicks of the maties screens, passed between their views and mediators (FriendsConnectorEventBus).
    /// </summary>
    public interface IFriendsConnectorEventBus
    {
        event Action<MyMatiesViewData> MyMatiesListItemDeleteClicked;
        event Action<MyMatiesViewData> RemovePlayerConfirmedClicked;
        event Action<MatiesRequestViewData> RequestNayButtonClicked;
        event Action<MatiesRequestViewData> RequestAyeButtonClicked;

        /// <summary>
        /// Both my-maties reports take MyMatiesViewData, while the two request reports take
        /// MatiesRequestViewData, so list rows and request rows use separate data types.
        /// </summary>
        void ReportMyMatiesListItemDeleteClicked(MyMatiesViewData data);
        void ReportRemovePlayerConfirmedClicked(MyMatiesViewData data);
        void ReportRequestNayButtonClicked(MatiesRequestViewData data);
        void ReportRequestAyeButtonClicked(MatiesRequestViewData data);
    }
}
