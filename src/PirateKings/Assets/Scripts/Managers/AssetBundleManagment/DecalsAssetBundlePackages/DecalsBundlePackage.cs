/*
 * Groups five decal GameObjects that belong to one asset bundle package. Each property carries a
 * BundleMember key string that ties it to an entry of the bundle.
 */
using JellyTools.DownloadableContent.Data;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Managers.AssetBundleManagment.DecalsAssetBundlePackages
{
    /// <summary>
    /// Adds only these attributed properties to AbstractBundlePackage; the setters are plain
    /// auto-properties.
    /// </summary>
    public class DecalsBundlePackage : AbstractBundlePackage
    {
        // ---------------------------------------
        // Properties
        // ---------------------------------------      
        [BundleMember("button")]
        public GameObject ButtonDecal { get; set; }

        [BundleMember("island")]
        public GameObject IslandDecal { get; set; }

        [BundleMember("camera")]
        public GameObject CameraDecal { get; set; }

        [BundleMember("wheel")]
        public GameObject WheelDecal { get; set; }

        [BundleMember("daily")]
        public GameObject DailyDecal { get; set; }
    }
}
