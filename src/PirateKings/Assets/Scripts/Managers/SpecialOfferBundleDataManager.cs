/*
 * Holds the special offer bundle of the session and answers every store question about it by
 * reading the stored package, so with no offer each property gives null or false.
 * SetupSpecialOffer must run first. It resets all state and stores the package. It also fixes the
 * end time and the reminder push moment, and starts the banner download. The banner arrives later
 * through OnBannerLoaded, and only then does IsImageLoaded turn true. MarkOneTimeOfferBought later
 * flags the purchase and drops the reminder.
 */
using System;
using System.Collections.Generic;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes.Store;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Managers
{
	/// <summary>
	/// The premium store's special offer bundle of this session (from the login response): its items, premium item,
	/// banner image (downloaded), button colours, time limit and one time offer state, and the reminder push
	/// before it ends.
	/// </summary>
	public class SpecialOfferBundleDataManager : ISpecialOfferBundleDataManager
	{
		/// <summary>
		/// The timeout passed to the file cache's GetTexture for the banner download.
		/// </summary>
		private const float IMAGE_LOAD_TIMEOUT_SECONDS = 10f;

		private SpecialOfferPremiumPackage _data;
		/// <summary>
		/// The UTC end of the offer, fixed at setup time; CalculateRemainingTimeSeconds counts down
		/// to it.
		/// </summary>
		private DateTime _endTime;

		public List<BundleItem> BundleItems { get { return _data != null ? _data.BundleItems : null; } }
		public bool IsImageLoaded { get { return ImageSprite != null; } }
		public Sprite ImageSprite { get; private set; }
		public bool IsBundleDataValid { get { return _data != null && _data.IsValid && !BundleItems.IsNullOrEmpty(); } }
		public bool HasSpecialOffer { get { return _data != null; } }
		public bool IsOneTimeOffer { get { return _data != null && _data.IsOneTimeOffer; } }
		/// <summary>
		/// This reads the server's remaining seconds as given at setup, not the current time, so it
		/// stays true once the offer has ended; CalculateRemainingTimeSeconds gives 0 then.
		/// </summary>
		public bool IsTimeLimited { get { return _data != null && _data.RemainingTimeSeconds > 0; } }
		public bool IsBanner { get { return _data != null && !string.IsNullOrEmpty(_data.BannerImageUrl); } }
		public Color? LightestButtonColor { get { return _data != null ? _data.LightestButtonColorHex.ToRgbColor() : null; } }
		public Color? DarkestButtonColor { get { return _data != null ? _data.DarkestButtonColorHex.ToRgbColor() : null; } }
		public string InternalId { get { return _data != null ? _data.PremiumItemID : null; } }
		public bool IsOneTimeOfferBought { get; private set; }
		public string BundleAnalyticsJson { get; private set; }
		public DateTime SendRemainderPushAt { get; private set; }
		public bool ShouldSendRemainder { get; private set; }
		public string RemainderPushMessage { get { return _data != null ? _data.RemainderPushMessage : null; } }

		public void SetupNoSpecialOffer()
		{
			_data = null;
			ImageSprite = null;
			IsOneTimeOfferBought = false;
			ShouldSendRemainder = false;
			BundleAnalyticsJson = string.Empty;
		}

		public void SetupSpecialOffer(SpecialOfferPremiumPackage data)
		{
			// The reset comes first so that no sprite, bought flag or reminder survives from a
			// previous offer; a null package leaves the no-offer state.
			SetupNoSpecialOffer();
			_data = data;
			if (data == null)
			{
				return;
			}

			// For example, 3600 remaining seconds at 12:00 UTC gives an end at 13:00 UTC.
			_endTime = DateTime.UtcNow.AddSeconds(data.RemainingTimeSeconds);
			BundleAnalyticsJson = JsonUtil.Serialize(data.BundleItems);
			// With 3600 seconds left and a lead of 900, a reminder is due at 12:45 (end minus
			// 900). With only 600 seconds left, no reminder is sent.
			ShouldSendRemainder = IsTimeLimited && !string.IsNullOrEmpty(data.RemainderPushMessage)
				&& data.RemainingTimeSeconds > data.RemainderPushSecondsBeforeEnd;
			SendRemainderPushAt = _endTime.AddSeconds(-data.RemainderPushSecondsBeforeEnd);

			// The download runs only with a banner URL and a file cache; until OnBannerLoaded
			// succeeds, ImageSprite stays null.
			if (IsBanner && JellyServiceLocator.FileCacheManager != null)
			{
				JellyServiceLocator.CoroutineService.StartCoroutine(
					JellyServiceLocator.FileCacheManager.GetTexture(data.BannerImageUrl, OnBannerLoaded, IMAGE_LOAD_TIMEOUT_SECONDS));
			}
		}

		public int CalculateRemainingTimeSeconds()
		{
			if (!IsTimeLimited)
			{
				return 0;
			}
			// The result is clamped at 0 after the end, and the cast truncates, so 59.9 seconds
			// gives 59.
			return Math.Max(0, (int)(_endTime - DateTime.UtcNow).TotalSeconds);
		}

		public void MarkOneTimeOfferBought()
		{
			// Only a one time offer can be marked bought, and a bought offer needs no reminder
			// push.
			if (IsOneTimeOffer)
			{
				IsOneTimeOfferBought = true;
				ShouldSendRemainder = false;
			}
		}

		private void OnBannerLoaded(Texture2D texture, bool isSuccess)
		{
			if (!isSuccess || texture == null)
			{
				Debugger.Log("Special offer: banner image failed to load", Debugger.LogLevelType.Error);
				return;
			}
			// The sprite spans the whole texture, with its pivot at the centre.
			ImageSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
