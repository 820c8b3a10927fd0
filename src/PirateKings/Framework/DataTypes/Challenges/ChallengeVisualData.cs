/*
 * Bundles a challenge id with six sprites read from a ChallengeAssetsPackage, so popups and
 * counters can be styled per challenge. The constructor copies each sprite reference once. IsValid
 * tells callers whether everything needed for display is present.
 */
using UnityEngine;

using JellyTools.Extensions;


using PirateKings.Game.Challenges;

namespace PirateKings.Framework.DataTypes.Challenges
{
	public class ChallengeVisualData
	{
		public string Id;

		public Sprite CounterPointsSprite;
		public Sprite PopupPointsHighlightedSprite;
		public Sprite PopupPointsNotHighlightedSprite;
		public Sprite PopupHeaderSprite;
		public Sprite PopupExplanationBoxSprite;
		public Sprite PopupRedirectButtonSprite;

		public ChallengeVisualData(string id, ChallengeAssetsPackage package)
		{
			Id = id;

			CounterPointsSprite = package.CounterPointsSprite;
			PopupPointsHighlightedSprite = package.PopupPointsHighlightedSprite;
			PopupPointsNotHighlightedSprite = package.PopupPointsNotHighlightedSprite;
			PopupHeaderSprite = package.PopupHeaderSprite;
			PopupExplanationBoxSprite = package.PopupExplanationBoxSprite;
			PopupRedirectButtonSprite = package.PopupRedirectButtonSprite;
		}

		/// <summary>
		/// Requires a non-empty Id and all six sprites. UnityEngine.Object overloads != null, so
		/// sprites whose native object was destroyed also count as missing.
		/// </summary>
		public bool IsValid()
		{
			return 	!string.IsNullOrEmpty(Id) &&
  			 	CounterPointsSprite != null &&
				PopupPointsHighlightedSprite != null &&
				PopupPointsNotHighlightedSprite != null &&
				PopupHeaderSprite != null &&
				PopupExplanationBoxSprite != null &&
				PopupRedirectButtonSprite != null;
		}
	}

}
