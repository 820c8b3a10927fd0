/*
 * Declares one call that shares a message under a title and returns a bool.
 */
namespace JellyTools.ShareGame
{
    public interface IShareGameManager
    {
        bool ShareMessage(string title, string message);
    }
}
