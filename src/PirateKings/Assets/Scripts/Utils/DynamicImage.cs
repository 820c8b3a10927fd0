using System;
using PirateKings.Framework.Services;
using PirateKings.Managers.Caching;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Utils
{
    /// <summary>
    /// Loads an image from a URL through the file cache and hands it over as a sprite.
    /// </summary>
    public static class DynamicImage
    {
        private const float DOWNLOAD_TIMEOUT_SECONDS = 5f;
        private static readonly Vector2 SpritePivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Calls onImageLoaded with the image once it is loaded; not at all when loading fails.
        /// </summary>
        public static void SetDynamicImage(string imageUrl, ICoroutineService coroutineService, IFileCacheManager fileCacheManager, Action<Sprite> onImageLoaded)
        {
            if (string.IsNullOrEmpty(imageUrl))
                return;

            coroutineService.StartCoroutine(fileCacheManager.GetTexture(imageUrl, (texture, success) =>
            {
                if (!success || texture == null || onImageLoaded == null)
                    return;

                Sprite sprite = Sprite.Create(texture, Rect.MinMaxRect(0, 0, texture.width, texture.height), SpritePivot);
                onImageLoaded(sprite);
            }, DOWNLOAD_TIMEOUT_SECONDS));
        }
    }
}
