namespace PirateKings.Config
{
    /// <summary>
    /// Store and social keys of the build.
    /// </summary>
    public class KeysConfiguration
    {
        public string OpenGraphNamespace = string.Empty;
        public string AndroidPublicKey = string.Empty;
        public string GpsAppId = string.Empty;
    }
}
