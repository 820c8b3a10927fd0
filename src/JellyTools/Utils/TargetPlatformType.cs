/*
 * Seven target platforms; Editor is zero and so is the default value.
 */
namespace JellyTools.Utils
{
    public enum TargetPlatformType
    {
        Editor,
        Android,
        Amazon,
        iOS,
        Facebook,
        WindowsPhone8,
        Metro
    }
}
