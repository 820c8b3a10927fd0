namespace JellyTools.DownloadableContent.Data
{
    /// <summary>
    /// Where an asset bundle is downloaded from (server address, bundle name), which version, and how long to wait.
    /// </summary>
    public class BundleDownloadParams
    {
        public BundleDownloadParams(string serverUrl, string bundleName, int bundleVersion, float timeoutSecs)
        {
            ServerUrl = serverUrl;
            BundleName = bundleName;
            BundleVersion = bundleVersion;
            TimeoutSecs = timeoutSecs;
        }

        public string ServerUrl { get; private set; }
        public string BundleName { get; private set; }
        public int BundleVersion { get; private set; }
        public float TimeoutSecs { get; private set; }
    }
}
