/*
 * Drives one bet-wheel segment's view from a WheelSegmentEconomy in two ways. ApplyBetMultiplier
 * and ApplyEconomy set the final state directly without effects. ApplyBetMultiplierWithAnimation
 * plays label, badge and shield effects as the bet changes. Both paths switch on the economy type:
 * Cash and CashShield show a cash amount, Golden shows the golden label and wedge, and Attack,
 * Steal, Spins and Shield show the economy label and an icon from the injected EconomyIcons
 * lookup. Label text and cash-shield flags are kept in fields between calls, so the animated path
 * reads the shield state left by the previous animated call.
 */
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Views;
using PirateKings.Game.WheelOfFortune;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Framework.Mediators
{
	public class WheelBetSegmentMediator : Mediator
	{
		[Inject]
		public WheelSegmentEconomyIcons EconomyIcons { get; set; }
		
		[Inject]
		public WheelBetSegmentView View { get; set; }

		public WheelEconomyType CurrentEconomyType { get; private set; }

		/// <summary>
		/// Filled from the economy by ApplyEconomy and ApplyBetMultiplierWithAnimation before any
		/// mode method runs, and read by the action, shield and golden modes for their label.
		/// </summary>
		private string _labelText;
		/// <summary>
		/// True only when the last economy passed to ApplyEconomy was CashShield; the no-effects
		/// cash mode uses it to decide whether the shield icon shows.
		/// </summary>
		private bool _isCashShield;
		private bool _isGolden;
		private bool _isNumeric;
		/// <summary>
		/// Records whether the animated shield icon effect was played. The animated CashShield mode
		/// sets it, and the animated Cash and Golden modes clear it, removing the icon through
		/// HideShieldIconEffect instead of the plain icon hide.
		/// </summary>
		private bool _cashShieldIsVisible;

		public void SetSkin(Texture2D skinTexture)
		{
			View.SetSkin(skinTexture);
		}
		
		public void SetSkin(Material skinMaterial)
		{
			View.SetSkin(skinMaterial);
		}

		/// <summary>
		/// Hides only the multiplier badge; the segment's economy, label and icon stay as they are.
		/// </summary>
		public void FakeMultiplierBadgeRemoval()
		{
			View.HideMutiplierBadgeIcon();
		}

		public void ApplyBetMultiplier(int multiplier, int spinCost, WheelSegmentEconomy economy)
		{
			// Stops the animator so this path sets the segment state directly;
			// ApplyBetMultiplierWithAnimation switches it back on.
			View.SetAnimatorActive(false);
			
			// Apply multiplier only for special economies
			switch (economy.EconomyType)
			{
				case WheelEconomyType.Attack:
				case WheelEconomyType.Steal:
				case WheelEconomyType.Spins:
				case WheelEconomyType.Shield:
					// Example: multiplier 3 on an Attack segment gives the badge text "x3". A
					// multiplier of 1 or less hides the badge, and so do all other economy types.
					if (multiplier > 1)
					{
						string badgeText = string.Format("x{0}", multiplier);
						View.SetMultiplierBadgeText(badgeText);
						View.ShowMultiplierBadgeIcon();
					}
					else
					{
						View.HideMutiplierBadgeIcon();
					}
					break;
				
				default:
					View.HideMutiplierBadgeIcon();
					break;
			}
			
			// The badge is set only here, not in ApplyEconomy, so calling ApplyEconomy alone
			// leaves the badge as it was.
			ApplyEconomy(economy);
		}
		
		public void ApplyEconomy(WheelSegmentEconomy segmentEconomy)
		{
			// Must run first, because the mode methods below read _labelText and _isCashShield
			// rather than the economy itself.
			GetSegmentEconomyType(segmentEconomy);
			
			// Types not listed here leave the view unchanged; only the cached fields are updated.
			switch (segmentEconomy.EconomyType)
			{
				case WheelEconomyType.Cash:
				case WheelEconomyType.CashShield:
					SetInCashModeNoEffects(segmentEconomy.Parameter1);
					break;
				case WheelEconomyType.Attack:
				case WheelEconomyType.Steal:
				case WheelEconomyType.Spins:
				case WheelEconomyType.Shield:
					SetInActionModeNoEffects(segmentEconomy);
					break;
				case WheelEconomyType.Golden:
					SetInGoldenModeNoEffects(segmentEconomy.Parameter1);
					break;
			}
		}

		/// <summary>
		/// Stops particles, hides the normal label and main icon, and shows the golden label,
		/// amount and wedge.
		/// </summary>
		private void SetInGoldenModeNoEffects(long cash)
		{
			View.StopAllParticels();
            
			View.SetActiveLabel(false);
			View.HideSegementMainIcon();
			
			View.SetActiveGoldenLabel(true);
			View.SetGoldCash(cash);
			
			View.SetGoldenWedge(true);
		}

		/// <summary>
		/// Shows the plain label with the cached text and the economy's icon, and hides any cash
		/// shield icon that a previous CashShield economy may have shown.
		/// </summary>
		private void SetInActionModeNoEffects(WheelSegmentEconomy segmentEconomy)
		{
			View.StopAllParticels();
			
			View.SetGoldenWedge(false);
			
			View.SetActiveLabel(true);
			View.SetLabelText(_labelText);
				
			View.HideCashShieldIcon();
			
			Sprite icon = GetIconForEconomyType(segmentEconomy.EconomyType);
			View.SetIcon(icon);
		}

		/// <summary>
		/// Serves both Cash and CashShield: it sets the amount and shows the shield icon only when
		/// the cached economy is CashShield.
		/// </summary>
		private void SetInCashModeNoEffects(long cash)
		{
			View.StopAllParticels();
			
			View.SetActiveLabel(true);
			View.SetActiveGoldenLabel(false);
			View.SetGoldenWedge(false);
			View.HideSegementMainIcon();

			View.SetCash(cash);
			if (_isCashShield)
			{
				View.ShowCashShieldIcon();
			}
			else
			{
				View.HideCashShieldIcon();
			}
		}
		
		/// <summary>
		/// betWasIncreased is passed to the label effect as its play direction. Unlike
		/// ApplyEconomy, this refreshes only _labelText, so _isCashShield keeps the value from the
		/// last ApplyEconomy call.
		/// </summary>
		public void ApplyBetMultiplierWithAnimation(int multiplier, int spinCost, WheelSegmentEconomy economy, bool betWasIncreased)
		{
			_labelText = economy.LabelText;
			
			// The animator is switched on so the badge, label and shield effects below can play.
			View.SetAnimatorActive(true);
			
			// Shield gets its own mode with no badge change here, while the non-animated path
			// shows a badge on Shield when the multiplier exceeds 1.
			switch (economy.EconomyType)
			{
				case WheelEconomyType.Attack:
				case WheelEconomyType.Steal:
				case WheelEconomyType.Spins:
					SetInAttackStealSpinMode(multiplier, economy.EconomyType);
					break;
				case WheelEconomyType.Cash:
					SetInCashMode(betWasIncreased, economy.Parameter1);
					break;
				case WheelEconomyType.CashShield:
					SetInCashShieldMode(betWasIncreased, economy.Parameter1);
					break;
				case WheelEconomyType.Golden:
					SetInGoldMode(betWasIncreased, economy.Parameter1);
					break;
				case WheelEconomyType.Shield:
					SetInShieldMode();
					break;
				default:
					View.HideMutiplierBadgeIcon();
					break;
			}
		}
		
		/// <summary>
		/// Returns nothing; it fills the cached label text and type flags from the economy, and
		/// ApplyEconomy relies on it running first.
		/// </summary>
		private void GetSegmentEconomyType(WheelSegmentEconomy segmentEconomy)
		{
			_labelText = segmentEconomy.LabelText;
			_isGolden = segmentEconomy.EconomyType == WheelEconomyType.Golden;
			_isCashShield = segmentEconomy.EconomyType == WheelEconomyType.CashShield;
			_isNumeric = segmentEconomy.EconomyType == WheelEconomyType.Cash ||
			             segmentEconomy.EconomyType == WheelEconomyType.Golden ||
			             segmentEconomy.EconomyType == WheelEconomyType.CashShield;
		}
		
		/// <summary>
		/// Exposes the material of the view's segment renderer so callers can read or change it.
		/// </summary>
		public Material GetSegmentMaterial()
		{
			return View.SegmentMeshRenderer.material;
		}
		
		private Sprite GetIconForEconomyType(WheelEconomyType economyType)
		{
			// No fallback here: the result is whatever the EconomyIcons indexer returns for the
			// type.
			Sprite sprite = EconomyIcons[economyType];
			return sprite;
		}

		private void SetInGoldMode(bool playForward, long cashAmount)
		{
			View.HideSegementMainIcon();
			// If the animated shield effect is showing, it is hidden through its effect and the
			// flag is cleared; otherwise the static shield icon is hidden. Either way, no shield
			// icon remains before the golden label and wedge appear.
			if (_cashShieldIsVisible)
			{
				View.HideShieldIconEffect();
				_cashShieldIsVisible = false;
			}
			else
			{
				View.HideCashShieldIcon();
			}
			View.PlayLabelEffect(playForward);
			View.SetActiveLabel(false);
			View.SetActiveGoldenLabel(true);
			View.SetGoldenLabelText(_labelText);
			View.SetGoldCash(cashAmount);
			View.SetGoldenWedge(true);
		}

		private void SetInCashShieldMode(bool playForward, long cashAmount)
		{
			View.HideSegementMainIcon();
			View.SetCash(cashAmount);
			View.PlayLabelEffect(playForward);
			// The flag is set so that a later animated Cash or Golden call removes this effect via
			// HideShieldIconEffect.
			View.PlayShieldIconEffect();
			_cashShieldIsVisible = true;
			View.SetGoldenWedge(false);
		}

		private void SetInCashMode(bool playForward, long cashAmount)
		{
			// Same shield clean-up as the golden mode, followed by the cash amount and the label
			// effect, with the golden wedge turned off.
			if (_cashShieldIsVisible)
			{
				View.HideShieldIconEffect();
				_cashShieldIsVisible = false;
			}
			else
			{
				View.HideCashShieldIcon();
			}
			View.SetGoldenWedge(false);
			View.SetCash(cashAmount);
			View.HideSegementMainIcon();
			View.PlayLabelEffect(playForward);
		}

		private void SetInAttackStealSpinMode(int multiplier, WheelEconomyType economyType)
		{
			// Example: multiplier 2 sets the badge text "x2" and plays the badge effect;
			// multiplier 1 turns the badge effect off.
			if (multiplier > 1)
			{
				string badgeText = string.Format("x{0}", multiplier);
				View.SetMultiplierBadgeText(badgeText);
				View.PlayBadgeEffect();
			}
			else
			{
				View.TurnOffBadgeEffect();
			}
					
			View.SetActiveLabel(true);
			View.SetActiveGoldenLabel(false);
			View.SetLabelText(_labelText);

			View.SetGoldenWedge(false);
					
			View.HideCashShieldIcon();
					
			Sprite icon = GetIconForEconomyType(economyType);
			View.SetIcon(icon);
		}

		private void SetInShieldMode()
		{
			// Same label and icon steps as the attack, steal and spin mode but without any badge
			// change, and it always uses the Shield icon.
			View.SetActiveLabel(true);
			View.SetActiveGoldenLabel(false);
			View.SetLabelText(_labelText);

			View.SetGoldenWedge(false);
					
			View.HideCashShieldIcon();
					
			Sprite icon = GetIconForEconomyType(WheelEconomyType.Shield);
			View.SetIcon(icon);
		}
	}
}
