/*
 * Maps the running Unity platform to the game's deployment target. The editor is checked first,
 * then Android, iOS and WebGL, which counts as the Facebook build.
 */
using UnityEngine;

namespace JellyTools.Utils
{
    /// <summary>
    /// The platform (store) the build is deployed to.
    /// </summary>
    public static class TargetPlatformHelper
    {
        public static TargetPlatformType CurrentDeploymentPlatform
        {
            get
            {
                // Checked before the switch because Application.platform reports an editor
                // platform in the editor.
                if (Application.isEditor)
                {
                    return TargetPlatformType.Editor;
                }

                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return TargetPlatformType.Android;
                    case RuntimePlatform.IPhonePlayer:
                        return TargetPlatformType.iOS;
                    case RuntimePlatform.WebGLPlayer:
                        return TargetPlatformType.Facebook;
                    default:
                        // Any other platform, such as a desktop player, falls back to Editor.
                        return TargetPlatformType.Editor;
                }
            }
        }
    }
}
