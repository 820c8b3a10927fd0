using UnityEngine;

namespace PirateKings.Managers.Helpers
{
    /// <summary>
    /// Picks the platform's value of a per-platform setting.
    /// </summary>
    public static class OsDetector
    {
        public static class FeatureFlagByPlatform
        {
            /// <summary>
            /// The flag of the platform the game runs on: Android, iOS or web; other platforms (editor, desktop) use the Android flag.
            /// </summary>
            public static bool IsFeatureEnabledForCurrentPlatform(bool androidFlag, bool iosFlag, bool webFlag)
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        return iosFlag;
                    case RuntimePlatform.WebGLPlayer:
                        return webFlag;
                    default:
                        return androidFlag;
                }
            }
        }
    }
}
