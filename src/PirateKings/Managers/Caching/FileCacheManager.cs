/*
 * Serves remote images to coroutine callers through a disk cache. GetTexture maps a URL to a file
 * in FileCache under the persistent data path, named by the URL's MD5 hash. It decodes that file
 * while it is within the caching period; otherwise it downloads the image, decodes it and stores
 * the bytes. Each exit of GetTexture calls the callback once, with a texture and true or with null
 * and false. ClearCachedFiles deletes files from the same folder by age, apart from any download.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using PirateKings.Managers.Helpers;
using UnityEngine;
using UnityEngine.Networking;

namespace PirateKings.Managers.Caching
{
    /// <summary>
    /// Downloads remote images and keeps them in a cache folder on the device; a cached file is used while it is
    /// younger than the caching period. No local cache on the web.
    /// </summary>
    public class FileCacheManager : BaseFileCacheManager, IFileCacheManager
    {
        /// <summary>
        /// CachingPeriodInDays reports this value and GetTexture's freshness check uses it;
        /// ClearCachedFiles takes its period as an argument instead.
        /// </summary>
        private const int DEFAULT_CACHING_PERIOD_DAYS = 5;
        private const string CACHE_FOLDER = "FileCache";

        public bool CanCacheLocaly
        {
            get { return !RuntimePlatformHelper.IsWeb; }
        }

        public int CachingPeriodInDays
        {
            get { return DEFAULT_CACHING_PERIOD_DAYS; }
        }

        private static string CacheFolder
        {
            get { return Path.Combine(Application.persistentDataPath, CACHE_FOLDER); }
        }

        public void ClearCachedFiles(int cachingPeriodInDays, Action<int> onFilesCleared)
        {
            int clearedCount = 0;
            try
            {
                if (Directory.Exists(CacheFolder))
                {
                    // Example: with a period of 5, a file last written 6 days ago is deleted and
                    // one written 4 days ago is kept.
                    DateTime oldestKept = DateTime.UtcNow.AddDays(-cachingPeriodInDays);
                    foreach (string file in Directory.GetFiles(CacheFolder))
                    {
                        if (File.GetLastWriteTimeUtc(file) < oldestKept)
                        {
                            File.Delete(file);
                            clearedCount++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogException("FileCacheManager: clearing the cache failed", e);
            }

            // Called even after an exception, with the count of files deleted before it.
            if (onFilesCleared != null)
            {
                onFilesCleared(clearedCount);
            }
        }

        /// <summary>
        /// Has to run as a coroutine, since it yields on the web request. A null or empty URL ends
        /// it at once with a failure.
        /// </summary>
        public IEnumerator GetTexture(string url, Action<Texture2D, bool> onTextureLoaded, float timeout)
        {
            if (string.IsNullOrEmpty(url))
            {
                Finish(onTextureLoaded, null, false);
                yield break;
            }

            string cachedFile = GetCachedFilePath(url);
            // A cached file that fails to decode falls through to a fresh download, whose bytes
            // then overwrite it.
            if (CanCacheLocaly && IsFresh(cachedFile))
            {
                Texture2D cachedTexture = LoadTexture(File.ReadAllBytes(cachedFile));
                if (cachedTexture != null)
                {
                    LogTrace("FileCacheManager: " + url + " from the cache");
                    Finish(onTextureLoaded, cachedTexture, true);
                    yield break;
                }
            }

            var request = UnityWebRequest.Get(url);
            // The request timeout takes whole seconds, so the float is rounded up: 2.5 becomes 3
            // and 0.2 becomes 1.
            request.timeout = Mathf.CeilToInt(timeout);
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                LogTrace("FileCacheManager: couldn't download " + url + ": " + request.error);
                request.Dispose();
                Finish(onTextureLoaded, null, false);
                yield break;
            }

            // The bytes are read before Dispose, which releases the download handler.
            byte[] data = request.downloadHandler.data;
            request.Dispose();

            Texture2D texture = LoadTexture(data);
            // Only bytes that decode are written, so an undecodable response is never served from
            // the cache later; on the web nothing is written.
            if (texture != null && CanCacheLocaly)
            {
                SaveToCache(cachedFile, data);
            }

            Finish(onTextureLoaded, texture, texture != null);
        }

        private bool IsFresh(string cachedFile)
        {
            // A file is fresh when it was written at or after now minus the period: with 5 days, a
            // file written 5 days and one minute ago is stale.
            return File.Exists(cachedFile) && File.GetLastWriteTimeUtc(cachedFile) >= DateTime.UtcNow.AddDays(-CachingPeriodInDays);
        }

        private void SaveToCache(string cachedFile, byte[] data)
        {
            try
            {
                Directory.CreateDirectory(CacheFolder);
                File.WriteAllBytes(cachedFile, data);
            }
            catch (Exception e)
            {
                LogException("FileCacheManager: couldn't cache " + cachedFile, e);
            }
        }

        private static Texture2D LoadTexture(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            // The 2 by 2 size is a placeholder, since LoadImage resizes the texture to the image;
            // if LoadImage returns false, the texture is dropped and null is returned.
            var texture = new Texture2D(2, 2);
            return texture.LoadImage(data) ? texture : null;
        }

        /// <summary>
        /// The 16-byte digest becomes 32 lowercase hex characters with no extension, so a given URL
        /// always maps to the same file.
        /// </summary>
        private static string GetCachedFilePath(string url)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(url));
                var name = new StringBuilder();
                foreach (byte b in hash)
                {
                    name.Append(b.ToString("x2"));
                }
                return Path.Combine(CacheFolder, name.ToString());
            }
        }

        private static void Finish(Action<Texture2D, bool> onTextureLoaded, Texture2D texture, bool success)
        {
            if (onTextureLoaded != null)
            {
                onTextureLoaded(texture, success);
            }
        }
    }
}
