using JellyTools.Configuration.Data;
using JellyTools.Configuration.Interfaces;

namespace JellyTools.Configuration
{
    /// <summary>
    /// Reads the configurables from the configuration settings data of the current deployment.
    /// </summary>
    public class ConfigurationManager : IConfigurationManager
    {
        [Inject]
        public ConfigurationSettingsData Data { get; set; }

        public T GetConfiguration<T>() where T : class
        {
            var data = Data ?? ConfigurationSettings.Instance.Data;
            return data.GetConfigurable<T>();
        }
    }
}
