using UnityEngine;

namespace JellyTools
{
    /// <summary>
    /// The device's identifiers: the UDID the game server knows the player by, and the advertiser id.
    /// </summary>
    public static class JellyUniqueIdentifierUtil
    {
        public static string GetUniqueIdentifier()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// The advertising id; none without an ads SDK on the device (empty).
        /// </summary>
        public static string GetAdvertiserId()
        {
            return string.Empty;
        }
    }
}
