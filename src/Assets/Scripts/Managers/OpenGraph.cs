/*
 * Posts Facebook Open Graph stories. Each Post method maps an object type to an object-page
 * address whose query string carries the story details, then hands that map to Post with its
 * action name. Post checks the Facebook login first. Only PostUnlockTreasureChest passes a
 * callback. When the player is not logged in, that callback gets false, null and a message instead
 * of a post.
 */
using System;
using System.Collections.Generic;
using JellyTools;
using PirateKings.Facebook;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Posts the player's deeds as Facebook Open Graph stories (island completed, island attacked, treasure chest
    /// unlocked). Each story points at an object page on the game's Open Graph server; nothing is posted when the
    /// player is not logged in to Facebook.
    /// </summary>
    public static class OpenGraph
    {
        /// <summary>
        /// Sent as the Open Graph action type of the story.
        /// </summary>
        private const string COMPLETE_ACTION = "complete";
        private const string ATTACK_ACTION = "attack";
        private const string UNLOCK_ACTION = "unlock";

        /// <summary>
        /// Each is used both as the parameter key and as the path segment of the object address.
        /// </summary>
        private const string ISLAND_OBJECT = "island";
        private const string TREASURE_CHEST_OBJECT = "treasure_chest";

        public static void PostCompleteIsland(int islandLevel, string firstName)
        {
            var parameters = new Dictionary<string, string>();
            // Example: level 3 and name "A B" give base + "/island?level=3&name=A%20B"; a null
            // name is sent as empty.
            parameters[ISLAND_OBJECT] = BuildObjectUrl(ISLAND_OBJECT, "level=" + islandLevel + "&name=" + Uri.EscapeDataString(firstName ?? string.Empty));
            Post(COMPLETE_ACTION, parameters, null);
        }

        public static void PostIslandAttack(int islandLevel, IslandItemType attackedItem, string firstName, AttackResult attackResult, string victimName)
        {
            var parameters = new Dictionary<string, string>();
            // Item and result go in as their enum names, e.g. "&result=DestroyedItem"; only the
            // two names are escaped.
            parameters[ISLAND_OBJECT] = BuildObjectUrl(ISLAND_OBJECT,
                "level=" + islandLevel +
                "&item=" + attackedItem +
                "&result=" + attackResult +
                "&name=" + Uri.EscapeDataString(firstName ?? string.Empty) +
                "&victim=" + Uri.EscapeDataString(victimName ?? string.Empty));
            Post(ATTACK_ACTION, parameters, null);
        }

        public static void PostUnlockTreasureChest(string firstName, Action<bool, string, string> callback)
        {
            var parameters = new Dictionary<string, string>();
            parameters[TREASURE_CHEST_OBJECT] = BuildObjectUrl(TREASURE_CHEST_OBJECT, "name=" + Uri.EscapeDataString(firstName ?? string.Empty));
            Post(UNLOCK_ACTION, parameters, callback);
        }

        private static string BuildObjectUrl(string objectType, string query)
        {
            // The configured base address is joined as is, with a single "/" before the object
            // type.
            return JellyServiceLocator.GameConfig.OpenGraphServerBaseAddress + "/" + objectType + "?" + query;
        }

        private static void Post(string actionType, Dictionary<string, string> parameters, Action<bool, string, string> callback)
        {
            IPirateKingsFacebook facebook = JellyServiceLocator.PirateKingsFacebook;
            if (!facebook.IsLoggedIn)
            {
                // The island posts pass no callback, so they fail silently when logged out.
                if (callback != null)
                {
                    callback(false, null, "Not logged in to Facebook");
                }
                return;
            }

            Debugger.Log("OpenGraph | posting " + actionType);
            facebook.PostToOpenGraph(actionType, parameters, callback);
        }
    }
}
