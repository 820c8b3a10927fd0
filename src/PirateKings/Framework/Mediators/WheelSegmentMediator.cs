/*
 * Mediates one segment of the main wheel. ApplyEconomy sets the segment's label and icon and
 * records its original economy type; gameplay events later swap that type, with an exchange
 * animation. Only segments whose current type is not Cash react to spin-mode changes and resets,
 * while Cash segments react to the cash wheel campaign ending instead. The double-hit powerup icon
 * is recomputed when the exchange animation ends, when the powerup activates or deactivates, and
 * when a non-cash economy is applied. It shows only while the powerup is active and the current
 * type is Attack. Subscriptions made in OnRegister are removed in OnRemove.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Framework.Configs.MultiWheel;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Views;
using PirateKings.Framework.Services;
using PirateKings.Game.Events;
using PirateKings.Game.WheelOfFortune;
using strange.extensions.mediation.impl;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using UnityEngine;

namespace PirateKings.Framework.Mediators
{
	public class WheelSegmentMediator : Mediator
	{
		[Inject]
		public IPirateKingsGameplayEventBus GameplayEvents { get; set; }
		
		[Inject]
		public WheelSegmentEconomyIcons EconomyIcons { get; set; }
		
		[Inject]
		public WheelSegmentView View { get; set; }

		[Inject]
		public IPowerupManager PowerupManager { get; set; }

		/// <summary>
		/// Type from the last ApplyEconomy call; a spin-mode reset returns the segment to it.
		/// </summary>
		public WheelEconomyType OriginalEconomyType { get; private set; }
		/// <summary>
		/// Type currently shown. It starts equal to OriginalEconomyType and changes with each
		/// exchange.
		/// </summary>
		public WheelEconomyType CurrentEconomyType { get; private set; }
		
		private WheelEconomyType _defaultSegmentEconomyType;
		
		/// <summary>
		/// Every type except Cash counts as special.
		/// </summary>
		public bool IsSpecialEconomy => CurrentEconomyType != WheelEconomyType.Cash;

		public override void OnRegister()
		{
			base.OnRegister();
			// Removing the handler before adding it keeps one subscription per instance even if
			// OnRegister runs again; the gameplay events follow the same pattern.
			View.ExchangeAnimationEnded -= SetDoubleHitPowerupIcon;
			View.ExchangeAnimationEnded += SetDoubleHitPowerupIcon;
			SubscribeToGameplayEvents();
			SubscribeToDoubleHitPowerup();
		}

		private void SubscribeToDoubleHitPowerup()
		{
			// Subscribes only if GetPowerupImmediate returns a DoubleHit powerup at registration
			// time; otherwise neither event is listened to.
			DoubleHitPowerup doubleHit =
				PowerupManager.GetPowerupImmediate<DoubleHitPowerup>(PowerupType.DoubleHit);

			if(doubleHit != null)
			{
				doubleHit!.Deactivated += SetDoubleHitPowerupIcon;
				doubleHit!.Activated += OnDoubleHitPowerupActivated;
			}
		}

		/// <summary>
		/// Activated passes a PowerupType, which the icon refresh does not need.
		/// </summary>
		private void OnDoubleHitPowerupActivated(PowerupType doubleHit)
		{
			SetDoubleHitPowerupIcon();
		}

		public override void OnRemove()
		{
			base.OnRemove();
			View.ExchangeAnimationEnded -= SetDoubleHitPowerupIcon;
			UnsubscribeFromGameplayEvents();
			UnsubscribeFromDoubleHitPowerup();
		}
		
		private void UnsubscribeFromDoubleHitPowerup()
		{
			// Looks the powerup up again, so it unsubscribes from whatever instance the manager
			// returns now.
			DoubleHitPowerup doubleHit =
				PowerupManager.GetPowerupImmediate<DoubleHitPowerup>(PowerupType.DoubleHit);

			if(doubleHit != null)
			{
				doubleHit!.Deactivated -= SetDoubleHitPowerupIcon;
				doubleHit!.Activated -= OnDoubleHitPowerupActivated;
			}
		}

		#region Events

		private void SubscribeToGameplayEvents()
		{
			GameplayEvents.PirateKingsButtonSpinModeChanged -= OnPirateKingsButtonSpinModeChanged;
			GameplayEvents.PirateKingsButtonSpinModeChanged += OnPirateKingsButtonSpinModeChanged;
			GameplayEvents.PirateKingsButtonSpinModeReset -= OnPirateKingsButtonSpinModeReset;
			GameplayEvents.PirateKingsButtonSpinModeReset += OnPirateKingsButtonSpinModeReset;
			GameplayEvents.CashWheelCampaignEnded -= OnCashWheelCampaignEnded;
			GameplayEvents.CashWheelCampaignEnded += OnCashWheelCampaignEnded;
		}
		
		private void UnsubscribeFromGameplayEvents()
		{
			GameplayEvents.PirateKingsButtonSpinModeChanged -= OnPirateKingsButtonSpinModeChanged;
			GameplayEvents.PirateKingsButtonSpinModeReset -= OnPirateKingsButtonSpinModeReset;
			GameplayEvents.CashWheelCampaignEnded -= OnCashWheelCampaignEnded;
		}
	
		private void OnPirateKingsButtonSpinModeChanged(WheelEconomyType economyType)
		{
			// Cash segments keep their type; every other segment switches to the mode's economy
			// type.
			if (!IsSpecialEconomy)
				return;
			
			ExchangeEconomyType(economyType);
		}

		private void OnPirateKingsButtonSpinModeReset()
		{
			// Restores the type from ApplyEconomy, with the same Cash guard.
			if (!IsSpecialEconomy)
				return;
			
			ExchangeEconomyType(OriginalEconomyType);
		}

		private void ExchangeEconomyType(WheelEconomyType economyType)
		{
			// Hides the double-hit icon when leaving Attack. The new type is stored before the
			// animation starts, so the icon refresh on ExchangeAnimationEnded sees the new type.
			if (CurrentEconomyType == WheelEconomyType.Attack)
			{
				View.SetDoubleHitPowerupIcon(false);
			}
			
			CurrentEconomyType = economyType;
			
			Sprite icon = GetIconForEconomyType(economyType);
			string text = GetTextForEconomy(economyType);
			
			View.PlayExchangeAnimation(icon, text);
		}
		#endregion

		public void SetSkin(Texture2D skinTexture)
		{
			View.SetSkin(skinTexture);
		}
		
		public void SetSkin(Material skinMaterial)
		{
			View.SetSkin(skinMaterial);
		}

		public void ApplyEconomy(WheelSegmentEconomy segmentEconomy)
		{
			// Both types are reset here, so applying a new economy discards any exchanged type.
			OriginalEconomyType = segmentEconomy.EconomyType;
			CurrentEconomyType = segmentEconomy.EconomyType;
			
			string text = segmentEconomy.LabelText;
			
            bool isCash = segmentEconomy.EconomyType == WheelEconomyType.Cash;
            // Cash shows its label as numeric text with no icon and no double-hit check. Every
            // other type gets alphabetic text, its icon and a double-hit refresh.
            if (isCash)
            {
                 View.SetNumericText(text);
                 View.SetNoIcon();
            }
            else
            {
	            View.SetAlphabeticText(text);

	            Sprite icon = GetIconForEconomyType(segmentEconomy.EconomyType);
	            View.SetIcon(icon);

	            SetDoubleHitPowerupIcon();
            }
		}

		private void SetDoubleHitPowerupIcon()
		{
			PowerupBase doubleHit =
				PowerupManager.GetPowerupImmediate<PowerupBase>(PowerupType.DoubleHit);

			// Example: an Attack segment with an active DoubleHit powerup shows the icon. A Steal
			// segment, or an Attack segment whose powerup is missing or inactive, hides it.
			bool isAvailable = doubleHit != null && doubleHit.IsActive && CurrentEconomyType == WheelEconomyType.Attack;
			View.SetDoubleHitPowerupIcon(isAvailable);
		}

		public Material GetSegmentMaterial()
		{
			return View.SegmentMeshRenderer.material;
		}
		
		private Sprite GetIconForEconomyType(WheelEconomyType economyType)
		{
			Sprite sprite = EconomyIcons[economyType];
			return sprite;
		}
		
		private string GetTextForEconomy(WheelEconomyType economyType)
		{
			// Text comes from the type alone, not from the segment's own label text.
			return WheelSegmentEconomy.GetLabelTextForEconomyType(economyType);
		}

		private void OnCashWheelCampaignEnded()
		{
			// Only segments whose current type is Cash play the end animation.
			if (CurrentEconomyType != WheelEconomyType.Cash)
				return;
			
			View.PlayCashWheelEndAnimation();
		}
	}
}
