/*
 * Plays premium store effects: cash and spin animations as enumerators, and a special offer
 * animation over bundle items that takes an end callback and raises start, chest-open and end
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Store;

namespace PirateKings.FX
{
	public interface IPremiumStoreFxManager
	{
		event Action SpecialOfferAnimationStart;
		event Action SpecialOfferChestOpen;
		event Action SpecialOfferAnimationEnd;

		IEnumerator PlayCashAnimation();
		IEnumerator PlaySpinAnimation();
		void PlaySpecialOfferAnimation(IList<BundleItem> bundleItems, Action endCallback);
		bool IsPlaying { get; }
	}
}
