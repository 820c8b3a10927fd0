/*
 * Holds the configurables of one deployment as a list of objects and returns them by type. The
 * constructor fills the list with one new instance of each built-in configurable. A lookup scans
 * the list in insertion order and returns the first object that can be cast to the requested type.
 */
using System.Collections.Generic;
using JellyTools.Appsflyer.Configuration;
using JellyTools.Configuration.BuiltIn;
using JellyTools.FacebookAdvanced.Configuration;
using PirateKings.Config;

namespace JellyTools.Configuration.Data
{
    /// <summary>
    /// The configurables of one deployment.
    /// </summary>
    public class ConfigurationSettingsData
    {
        /// <summary>
        /// The deployment name every new instance starts with.
        /// </summary>
        public const string DEFAULT_DEPLOYMENT = "Production";

        /// <summary>
        /// The list is typed as objects so that unrelated configurable classes can share it; the
        /// type check happens in each lookup.
        /// </summary>
        private readonly List<object> _configurables = new List<object>();

        public ConfigurationSettingsData()
        {
            CurrentDeployment = DEFAULT_DEPLOYMENT;

            // Order matters: a lookup by a base type or interface returns the earliest matching
            // entry in this list.
            _configurables.Add(new BuildConfiguration());
            _configurables.Add(new ServersConfiguration());
            _configurables.Add(new KeysConfiguration());
            _configurables.Add(new FacebookConfiguration());
            _configurables.Add(new AppsflyerConfiguration());
        }

        public string CurrentDeployment { get; set; }

        /// <summary>
        /// Each call is a linear scan, so the cost grows with the number of configurables.
        /// </summary>
        public T GetConfigurable<T>() where T : class
        {
            for (int i = 0; i < _configurables.Count; i++)
            {
                // Because the cast accepts subclasses, asking for object returns the
                // BuildConfiguration added first.
                var configurable = _configurables[i] as T;
                if (configurable != null)
                {
                    return configurable;
                }
            }

            // A type that was never added gives null, so a caller that doesn't check for it fails
            // later with a null reference.
            return null;
        }
    }
}
