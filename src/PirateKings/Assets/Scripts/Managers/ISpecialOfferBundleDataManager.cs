/*
 * Holds the current special offer bundle. SetupSpecialOffer takes the offer data,
 * SetupNoSpecialOffer sets the no-offer state, and the properties expose the items, image, colors,
 * timing, reminder push and one-time purchase state. CalculateRemainingTimeSeconds returns the
 * time left in whole seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Managers
{
	public interface ISpecialOfferBundleDataManager
	{
		void SetupNoSpecialOffer();
		void SetupSpecialOffer(PirateKings.Framework.DataTypes.Store.SpecialOfferPremiumPackage data);
		int CalculateRemainingTimeSeconds();
		void MarkOneTimeOfferBought();

		List<PirateKings.Framework.DataTypes.Store.BundleItem> BundleItems { get; }
		bool IsImageLoaded { get; }
		Sprite ImageSprite { get; }
		bool IsBundleDataValid{ get; }
		bool HasSpecialOffer { get; }
		bool IsOneTimeOffer { get; }
		bool IsTimeLimited { get; }
		bool IsBanner { get; }
		/// <summary>
		/// These colors are nullable, so either one may have no value set.
		/// </summary>
		Color? LightestButtonColor { get; }
		Color? DarkestButtonColor { get; } 
		string InternalId { get; }
		bool IsOneTimeOfferBought { get; }
		string BundleAnalyticsJson { get; }
        DateTime SendRemainderPushAt { get; }
        bool ShouldSendRemainder { get; }
        string RemainderPushMessage { get; }
	}
}
