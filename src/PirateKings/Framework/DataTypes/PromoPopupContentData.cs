/*
 * Holds the image URLs for one promotional popup and downloads their textures through the file
 * cache inside a coroutine. The two factories choose between a content-only popup and one with a
 * button image. Download fetches the content image first, then the button image when there is one,
 * and reports the outcome through the callback.
 */
namespace PirateKings.Framework.DataTypes
{
	using Services;
	using System;
	using System.Collections;
	using JellyTools;
	using JellyTools.Extensions;

	public class PromoPopupContentData
	{
		/// <summary>
		/// Timeout passed to each GetTexture call when the caller of Download gives none.
		/// </summary>
		private const float DEFAULT_DOWNLOAD_TIMEOUT = 5.0f;

		private readonly ICoroutineService _coroutineService;

		private readonly string _contentImageUrl;
		private readonly string _buttonImageUrl;
		private readonly bool _noButton;

		private ICoroutineService CoroutineService
		{
			get
			{
				return _coroutineService;
			}
		}
		
		public bool NoButton
		{
			get
			{
				return _noButton;
			}
		}
				
		public UnityEngine.Texture2D ContentImageTexture { get; private set; }
		public UnityEngine.Texture2D ButtonImageTexture { get; private set; }

		public string ContentImageUrl
		{
			get
			{
				return _contentImageUrl;
			}
		}

		public string ButtonImageUrl
		{
			get
			{
				return _buttonImageUrl;
			}
		}

		private PromoPopupContentData(ICoroutineService coroutineService, string contentImageUrl, string buttonImageUrl, bool noButton)
		{
			_coroutineService = coroutineService;
			_contentImageUrl = contentImageUrl;
			_buttonImageUrl = buttonImageUrl;
			_noButton = noButton;
		}

		public static PromoPopupContentData CreateNoButton(ICoroutineService coroutineService, string contentImageUrl)
		{
			// A button-less popup keeps an empty button URL, which Download never requests.
			return new PromoPopupContentData(coroutineService, contentImageUrl, string.Empty, true);
		}

		public static PromoPopupContentData CreateWithButton(ICoroutineService coroutineService, string contentImageUrl, string buttonImageUrl)
		{
			return new PromoPopupContentData(coroutineService, contentImageUrl, buttonImageUrl, false);
		}

		public IEnumerator Download(Action<bool, PromoPopupContentData> callback, float timeout = DEFAULT_DOWNLOAD_TIMEOUT)
		{
			// Set inside the download callbacks, because a lambda cannot end the enclosing
			// coroutine; it is checked after each nested coroutine finishes.
			bool loadingShouldBeBroken = false;

			yield return CoroutineService.StartCoroutine(JellyServiceLocator.FileCacheManager.GetTexture(_contentImageUrl, (texture, callResult) =>
			{
				if (callResult == false)
				{
					// A failed content image reports false and skips the button download.
					callback.SafeInvoke(false, this);
					loadingShouldBeBroken = true;
				}
				else
				{
					ContentImageTexture = texture;
				}
			}, timeout));

			if (loadingShouldBeBroken)
			{
				yield break;
			}

			// if the popup has no button then we are done.
			if (NoButton)
			{
				callback.SafeInvoke(true, this);
				yield break;
			}

			yield return CoroutineService.StartCoroutine(JellyServiceLocator.FileCacheManager.GetTexture(_buttonImageUrl, (texture, callResult) =>
			{
				if (callResult == false)
				{
					// If the button image fails, ContentImageTexture stays set from the first
					// download.
					callback.SafeInvoke(false, this);
					loadingShouldBeBroken = true;
				}
				else
				{
					ButtonImageTexture = texture;
				}
			}, timeout));

			if (loadingShouldBeBroken)
			{
				yield break;
			}

			// Success is reported only after every needed texture has been stored.
			callback.SafeInvoke(true, this);
		}
	}
}
