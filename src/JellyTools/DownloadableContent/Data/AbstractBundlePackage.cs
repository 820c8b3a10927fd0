using System.Collections.Generic;
using System.Reflection;

namespace JellyTools.DownloadableContent.Data
{
    /// <summary>
    /// Base of the downloadable content packages: the package's [BundleMember] properties are filled with the assets
    /// of the same names in its asset bundle.
    /// </summary>
    public abstract class AbstractBundlePackage
    {
        /// <summary>
        /// The download of the package's bundle timed out.
        /// </summary>
        public bool IsTimedout { get; set; }

        /// <summary>
        /// The error of the package's download, empty when none.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Sets the property bound to assetName (when its type fits); returns whether one was set.
        /// </summary>
        public bool SetMember(string assetName, object asset)
        {
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                var member = property.GetCustomAttribute<BundleMemberAttribute>(true);
                if (member != null && member.AssetName == assetName && property.CanWrite
                    && (asset == null || property.PropertyType.IsInstanceOfType(asset)))
                {
                    property.SetValue(this, asset, null);
                    return true;
                }
            }
            return false;
        }

    }
}
