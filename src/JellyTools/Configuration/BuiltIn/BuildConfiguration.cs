/*
 * Holds the built-in description of a build as plain public fields with defaults, read through the
 * configuration manager.
 */
namespace JellyTools.Configuration.BuiltIn
{
    /// <summary>
    /// What the build is: product, version, store ids, production or development.
    /// </summary>
    public class BuildConfiguration
    {
        public string DebugLabel = string.Empty;
        /// <summary>
        /// A new instance counts as a production build until code sets this field to false.
        /// </summary>
        public bool IsProduction = true;
        public bool IsAutomation = false;

        public string ProductName = "Pirate Kings";
        public string BundleId = "com.jellybtn.pirateking";
        public string BundleVersion = "2.7.7";
        /// <summary>
        /// This is an integer, separate from the bundle version string, and both are kept by hand.
        /// </summary>
        public int AndroidVersionCode = 277;
        public string AndroidKeystoreFilePath = string.Empty;
        public string AndroidBuildAlias = string.Empty;
        public string AppleId = string.Empty;
        public string AppsFlyerId = string.Empty;
    }
}
