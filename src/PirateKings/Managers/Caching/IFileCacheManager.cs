using System;
using System.Collections;
using UnityEngine;

namespace PirateKings.Managers.Caching
{
    /// <summary>
    /// Downloads files (textures) and keeps them in a local cache for a number of days.
    /// </summary>
    public interface IFileCacheManager
    {
        bool CanCacheLocaly { get; }

        int CachingPeriodInDays { get; }

        void ClearCachedFiles(int cachingPeriodInDays, Action<int> onFilesCleared);

        IEnumerator GetTexture(string url, Action<Texture2D, bool> onTextureLoaded, float timeout);
    }
}
