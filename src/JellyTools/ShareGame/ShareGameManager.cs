using System;
using System.Linq;
using PirateKings.Facebook;

namespace JellyTools.ShareGame
{
    /// <summary>
    /// Shares a message through the Facebook feed dialog on the player's own wall: the title is the link's name,
    /// the message its description, and the first address in the message (a share link) the shared link.
    /// A share can only start once the Facebook SDK is initialized; the dialog's answer is logged.
    /// </summary>
    public class ShareGameManager : IShareGameManager
    {
        [Inject]
        public IPirateKingsFacebook PirateKingsFacebook { get; set; }

        public bool ShareMessage(string title, string message)
        {
            if (!PirateKingsFacebook.IsInitialized)
            {
                Debugger.Log("ShareGameManager: can't share '" + title + "', Facebook is not initialized", Debugger.LogLevelType.Warn);
                return false;
            }

            Debugger.Log("ShareGameManager: sharing '" + title + "': " + message);
            PirateKingsFacebook.PostOnWall(string.Empty, GetLink(message), title, title, message, string.Empty,
                callback: (success, postId, error) => Debugger.Log("ShareGameManager: share of '" + title + "' " +
                    (success ? "posted " + postId : "not posted: " + error)));
            return true;
        }

        private static string GetLink(string message)
        {
            return (message ?? string.Empty).Split(' ').FirstOrDefault(word => Uri.IsWellFormedUriString(word, UriKind.Absolute)) ?? string.Empty;
        }
    }
}
