/*
 * Resolves a bundle request to a URL through the injected builder, then either answers from an
 * in-memory cache or starts a coroutine on a shared helper object. The coroutine retries the GET
 * until one attempt succeeds or the retries run out. It then builds a new T and either records the
 * failure in members named IsTimedout and Error or fills its Sprite, Texture2D and GameObject
 * members with generated assets. Only successful packages are cached, so a failed bundle is
 * fetched again on the next request. All member writes go through reflection by name and type, so
 * a T lacking those members gets nothing written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using JellyTools.DownloadableContent.Data;
using JellyTools.DownloadableContent.Interfaces;
using JellyTools.Utils;
using UnityEngine;
using UnityEngine.Networking;

namespace JellyTools.DownloadableContent
{
    /// <summary>
    /// Downloads an asset bundle from the address its feature's url builder gives (retrying up to MaxRetryCount
    /// times, each try limited to the request timeout) and hands it over as a package of type T: the package's
    /// asset members (sprites, textures, game objects) are filled from the bundle, its IsTimedout/Error members tell
    /// a failed download. A downloaded version is kept, so asking again for it costs no download.
    /// This build has no asset bundle reader: a downloaded bundle's assets are blank placeholders named after the
    /// members, as for all art here.
    /// </summary>
    public class DlcManager : IDlcManager
    {
        private const string TIMED_OUT_MEMBER = "IsTimedout";
        private const string ERROR_MEMBER = "Error";

        private readonly IDlcUrlBuilder _urlBuilder;
        /// <summary>
        /// The cache is keyed by URL plus version and stores untyped packages; a hit is reused only
        /// when it is of the requested type.
        /// </summary>
        private readonly Dictionary<string, object> _downloadedPackages = new Dictionary<string, object>();

        public DlcManager(IDlcUrlBuilder urlBuilder)
        {
            _urlBuilder = urlBuilder;
        }

        /// <summary>
        /// Used when the request's own timeout is not positive.
        /// </summary>
        public float RequestTimeoutSecs { get; set; }

        /// <summary>
        /// The number of extra tries after the first, so 2 means up to three attempts.
        /// </summary>
        public int MaxRetryCount { get; set; }

        public void GetBundlePackage<T>(BundleDownloadParams downloadParams, Action<T> callback) where T : new()
        {
            // The builder decides the URL, so two features that build the same URL for a bundle
            // share one cache entry.
            string url = _urlBuilder.BuildUrl(downloadParams.ServerUrl, downloadParams.BundleName, downloadParams.BundleVersion);
            // For example, URL ".../ui" with version 3 gives the key ".../ui#3".
            string cacheKey = url + "#" + downloadParams.BundleVersion;

            object cachedPackage;
            // A cached package of a different type than T misses, is downloaded again, and
            // replaces the entry on success.
            if (_downloadedPackages.TryGetValue(cacheKey, out cachedPackage) && cachedPackage is T)
            {
                // A hit calls back synchronously with the same shared instance, while a miss calls
                // back later from the coroutine, so callers must handle both timings.
                callback((T)cachedPackage);
                return;
            }

            // The coroutine runs on the helper game object, so it stops if that object is
            // destroyed.
            JBMonoHelper.HelperGameObject.StartCoroutine(DownloadBundle(url, cacheKey, downloadParams, callback));
        }

        private IEnumerator DownloadBundle<T>(string url, string cacheKey, BundleDownloadParams downloadParams, Action<T> callback) where T : new()
        {
            // For example, a TimeoutSecs of 0 with a RequestTimeoutSecs of 10 waits 10 seconds per
            // attempt.
            float timeout = downloadParams.TimeoutSecs > 0f ? downloadParams.TimeoutSecs : RequestTimeoutSecs;
            bool isTimedOut = false;
            string error = null;

            // The flags are overwritten on each try, so after the loop they describe only the last
            // attempt.
            for (int attempt = 0; attempt <= MaxRetryCount; attempt++)
            {
                Debugger.Log(string.Format("DlcManager | downloading {0} (attempt {1})", url, attempt + 1));

                var request = UnityWebRequest.Get(url);
                // UnityWebRequest takes whole seconds, so 2.5 becomes 3, while the loop below
                // still gives up at 2.5.
                request.timeout = Mathf.CeilToInt(timeout);
                request.SendWebRequest();

                // Real time is used so that a paused or scaled game clock does not stretch the
                // wait.
                float startTime = Time.realtimeSinceStartup;
                while (!request.isDone && Time.realtimeSinceStartup - startTime < timeout)
                {
                    yield return null;
                }

                // A request still running when the wait ends counts as timed out, even if Unity
                // would have finished it later.
                isTimedOut = !request.isDone;
                error = isTimedOut ? "Timed out after " + timeout + " seconds" : request.error;
                // An HTTP error status with no transport error still counts as a failure, for
                // example "HTTP 404".
                if (!isTimedOut && string.IsNullOrEmpty(error) && request.responseCode >= 400)
                {
                    error = "HTTP " + request.responseCode;
                }

                // Only a finished request with no error of either kind stops the retries.
                if (!isTimedOut && string.IsNullOrEmpty(error))
                {
                    break;
                }
            }

            // Every outcome calls back with a fresh package, so failure shows up only in its
            // members and never as a null.
            var package = new T();
            if (isTimedOut || !string.IsNullOrEmpty(error))
            {
                Debugger.Log("DlcManager | failed " + url + ": " + error, Debugger.LogLevelType.Warn);
                // Set by member name, so only types with such public members (such as
                // AbstractBundlePackage) record the failure.
                SetMember(package, TIMED_OUT_MEMBER, isTimedOut);
                SetMember(package, ERROR_MEMBER, error);
            }
            else
            {
                // The name of the bundle, not the URL, prefixes the asset names, and only a
                // successful package enters the cache.
                FillAssets(package, downloadParams.BundleName);
                _downloadedPackages[cacheKey] = package;
            }

            // On either path the callback runs exactly once per download.
            callback(package);
        }

        private static void FillAssets(object package, string bundleName)
        {
            // Public fields and writable properties are filled by their member names; the
            // BundleMember attribute plays no part here.
            foreach (MemberInfo member in package.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                Type memberType = GetMemberType(member);
                if (memberType == null)
                {
                    continue;
                }

                // For example, member "Icon" in bundle "shop" gets an asset named "shop/Icon".
                object asset = CreateAsset(memberType, bundleName + "/" + member.Name);
                if (asset != null)
                {
                    SetMember(package, member.Name, asset);
                }
            }
        }

        /// <summary>
        /// Returns null for any type other than Sprite, Texture2D or GameObject, so members of
        /// other types, such as the bool and string failure members, are left unset.
        /// </summary>
        private static object CreateAsset(Type assetType, string assetName)
        {
            if (assetType == typeof(Sprite))
            {
                var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
                sprite.name = assetName;
                return sprite;
            }
            if (assetType == typeof(Texture2D))
            {
                return new Texture2D(1, 1) { name = assetName };
            }
            if (assetType == typeof(GameObject))
            {
                // Created inactive so that the new object shows nothing and runs no components in
                // the scene.
                var gameObject = new GameObject(assetName);
                gameObject.SetActive(false);
                return gameObject;
            }
            return null;
        }

        /// <summary>
        /// Indexed and read-only properties return null, so they are skipped rather than written.
        /// </summary>
        private static Type GetMemberType(MemberInfo member)
        {
            var field = member as FieldInfo;
            if (field != null)
            {
                return field.FieldType;
            }
            var property = member as PropertyInfo;
            // The index check keeps SetValue from being called without the index arguments it
            // would need.
            if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
            {
                return property.PropertyType;
            }
            return null;
        }

        /// <summary>
        /// A field wins over a property of the same name, and a value of the wrong type is dropped
        /// without any error.
        /// </summary>
        private static void SetMember(object target, string memberName, object value)
        {
            Type type = target.GetType();
            FieldInfo field = type.GetField(memberName, BindingFlags.Public | BindingFlags.Instance);
            // Null passes the type check, so it can be written to any reference-typed member.
            if (field != null && (value == null || field.FieldType.IsInstanceOfType(value)))
            {
                field.SetValue(target, value);
                return;
            }
            PropertyInfo property = type.GetProperty(memberName, BindingFlags.Public | BindingFlags.Instance);
            // A boxed bool passes IsInstanceOfType for a bool property, which is how IsTimedout
            // gets set.
            if (property != null && property.CanWrite && (value == null || property.PropertyType.IsInstanceOfType(value)))
            {
                property.SetValue(target, value, null);
            }
        }
    }
}
