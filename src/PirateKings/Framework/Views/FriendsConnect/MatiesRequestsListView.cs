/*
 * Specialises the virtual item list for friend-request entries and adds nothing of its own.
 */
using PirateKings.Assets.Scripts.GUI.VirtualItemList;

namespace PirateKings.Framework.Views.FriendsConnect
{
    public class MatiesRequestsListView : VirtualItemList<MatiesRequestViewData>
    {
    }
}
