using System;

namespace JellyTools.DownloadableContent.Data
{
    /// <summary>
    /// Marks a property of a bundle package as filled with the asset of this name in the downloaded asset bundle.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BundleMemberAttribute : Attribute
    {
        public BundleMemberAttribute(string assetName)
        {
            AssetName = assetName;
        }

        public string AssetName { get; private set; }
    }
}
