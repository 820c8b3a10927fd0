/*
 * Drives the double-hit powerup button. On register it attaches the view's watch-button handler
 * and the gameplay bus's DoubleHitPowerupRvWatched event. Each time it is enabled it shows the
 * current double-hit powerup, or destroys its game object if none exists. A tap dispatches
 * GetDoubleHitPowerupSignal. A failed rewarded video resets the view, and OnRemove detaches both
 * handlers.
 */
using PirateKings.Game.Events;
using UnityEngine;
using strange.extensions.mediation.impl;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
using PirateKings.Assets.Scripts.Framework.Views.Powerups;
using PirateKings.Assets.Scripts.Framework.Signals.Powerups;
using PirateKings.Framework.Services;
using PirateKings.InAppPurchase;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Powerups
{
    public class DoubleHitPowerupMediator : Mediator
    {
        [Inject]
        public DoubleHitPowerupView View { get; set; }

        [Inject]
        public GetDoubleHitPowerupSignal GetDoubleHitPowerupSignal { get; set; }

        [Inject]
        public IPirateKingsGameplayEventBus GameplayEventBus { get; set; }

        [Inject]
        public IPowerupManager PowerupManager { get; set; }


        public override void OnRegister()
        {
            base.OnRegister();
            View.OnWatchButtonClick -= OnViewWatchButtonClick;
            View.OnWatchButtonClick += OnViewWatchButtonClick;
            GameplayEventBus.DoubleHitPowerupRvWatched -= OnDoubleHitPowerupRvWatched;
            GameplayEventBus.DoubleHitPowerupRvWatched += OnDoubleHitPowerupRvWatched;


        }
        public override void OnEnabled()
        {
            base.OnEnabled();
            // A null powerup means there is nothing to offer, so the whole game object is
            // destroyed. Unity performs that destroy after the current frame's update rather than
            // immediately.
            DoubleHitPowerup powerup = PowerupManager.GetPowerupImmediate<DoubleHitPowerup>(PowerupType.DoubleHit);
            if (powerup != null)
            {
                View.SetPowerup(powerup);
            }
            else
            {
                Object.Destroy(gameObject);
            }
        }

        private void OnViewWatchButtonClick()
        {
            // The powerup type, the PowerupNavButton trigger and the view's icon travel in the
            // signal data. Dispatching only starts the flow; this mediator learns the outcome
            // through DoubleHitPowerupRvWatched.
            BuyPowerupButtonClickSignalData data = new BuyPowerupButtonClickSignalData { PowerupType = PowerupType.DoubleHit, PurchaseTriggerType = PurchaseTriggerType.PowerupNavButton, PowerupIcon = View.Icon };
            GetDoubleHitPowerupSignal.Dispatch(data);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnWatchButtonClick -= OnViewWatchButtonClick;
            GameplayEventBus.DoubleHitPowerupRvWatched -= OnDoubleHitPowerupRvWatched;
        }

        private void OnDoubleHitPowerupRvWatched(bool success)
        {
            // Only a failed video changes the view; success leaves it as it is.
            if (!success)
            {
                View.ResetPowerupView();
            }
        }
    }
}
