/*
 * Loads a gift box picture from a URL through the file cache and hands it back as a sprite tagged
 * with the gift's index. LoadImageData stores the index and the callback in fields, then runs the
 * cache's texture request as a coroutine with OnGetTexture as its completion handler. The handler
 * builds the sprite and reports it under the stored index. Because those fields hold only the
 * latest request, each instance tracks one load at a time.
 */
using JellyTools.Extensions;

namespace PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts
{
    public class GiftBoxImageLoader
    {
        private System.Action<UnityEngine.Sprite, int> _onImageLoaded;
        private int _giftIndex;

        [Inject]
        public PirateKings.Managers.Caching.IFileCacheManager FileCacheManager { get; set; }

        [Inject]
        public PirateKings.Framework.Services.ICoroutineService CoroutineService { get; set; }
         
        public void LoadImageData(int giftIndex, string imgUrl, System.Action<UnityEngine.Sprite, int> onImageLoaded)
        {
            _giftIndex = giftIndex;
            _onImageLoaded = onImageLoaded;
            
            // The request is a coroutine, so it must be started through the coroutine service;
            // calling GetTexture alone would only create the enumerator.
            CoroutineService.StartCoroutine(this.FileCacheManager.GetTexture(imgUrl, this.OnGetTexture, 5f));
        }

        private void OnGetTexture(UnityEngine.Texture2D texture, bool success)
        {
            UnityEngine.Sprite sprite = null;
            
            // On failure no sprite is built, and the callback still runs, with a null sprite, so
            // the caller always hears back.
            if (success) 
            {
                // The rect covers the whole texture and the pivot is its center.
                sprite = UnityEngine.Sprite.Create(texture, UnityEngine.Rect.MinMaxRect(0, 0, texture.width, texture.height), new UnityEngine.Vector2(0.5f, 0.5f));
            }

            _onImageLoaded.SafeInvoke(sprite, _giftIndex);
        }
    }
}
