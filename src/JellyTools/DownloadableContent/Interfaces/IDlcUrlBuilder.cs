namespace JellyTools.DownloadableContent.Interfaces
{
    /// <summary>
    /// Builds the address of an asset bundle on its server (each feature lays out its bundles its own way).
    /// </summary>
    public interface IDlcUrlBuilder
    {
        string BuildUrl(string serverUrl, string bundleName, int bundleVersion);
    }
}
