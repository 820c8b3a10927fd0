/*
 * Reads Unity's Application.platform fresh on every call, so nothing is cached and each answer
 * reflects the platform the build is running on.
 */
using UnityEngine;

namespace PirateKings.Managers.Helpers
{
    /// <summary>
    /// What kind of platform the game runs on.
    /// </summary>
    public static class RuntimePlatformHelper
    {
        public static bool IsWeb
        {
            get { return Application.platform == RuntimePlatform.WebGLPlayer; }
        }

        public static bool IsDesktop
        {
            get
            {
                // The Windows, macOS and Linux editors count as desktop just like their standalone
                // players, so testing in the editor reports desktop, while mobile and web
                // platforms fall to false.
                switch (Application.platform)
                {
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.LinuxPlayer:
                    case RuntimePlatform.LinuxEditor:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
