namespace JellyTools.Configuration.Data
{
    /// <summary>
    /// The configuration settings the build ships with; read once at start.
    /// The host (or a test) may change a configurable before the game starts,
    /// e.g. ServersConfiguration.ServerAddress.
    /// </summary>
    public class ConfigurationSettings
    {
        private static ConfigurationSettings _instance;

        public static ConfigurationSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConfigurationSettings();
                }
                return _instance;
            }
        }

        public ConfigurationSettings()
        {
            Data = new ConfigurationSettingsData();
        }

        public ConfigurationSettingsData Data { get; set; }
    }
}
