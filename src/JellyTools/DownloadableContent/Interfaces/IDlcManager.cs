using System;
using JellyTools.DownloadableContent.Data;

namespace JellyTools.DownloadableContent.Interfaces
{
    /// <summary>
    /// Downloads asset bundles (downloadable content) and hands them over as typed packages.
    /// </summary>
    public interface IDlcManager
    {
        float RequestTimeoutSecs { get; set; }
        int MaxRetryCount { get; set; }

        void GetBundlePackage<T>(BundleDownloadParams downloadParams, Action<T> callback) where T : new();
    }
}
