/*
 * Wraps one matie's SimplePlayer, set once in the constructor, for the list row and the
 * remove-friend popup.
 */
namespace PirateKings.Framework.Views.FriendsConnect
{
    public class MyMatiesViewData
    {
        public MyMatiesViewData(SimplePlayer simplePlayer)
        {
            SimplePlayer = simplePlayer;
        }

        public SimplePlayer SimplePlayer { get; private set; }
    }
}
