/*
 * Models a powerup that stays active until Deactivate is called, after which a cooldown of
 * DurationInSeconds runs. It builds on PowerupBase rather than TimedPowerup, so activation comes
 * straight from the base class. It keeps its own cooldown end time, which is driven by the shared
 * per-second tick.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups
{
    using System;

    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData;

    using global::JellyTools;
    using global::JellyTools.Extensions;

    public class DoubleHitPowerup : PowerupBase
    {
        /// <summary>
        /// Moment the cooldown ends; RemainingSeconds counts down toward it.
        /// </summary>
        private DateTime _coolDownEnd;

        public DoubleHitPowerup(DoubleHitPowerupServerData data) : base(data)
        {
            this.Type = PowerupType.DoubleHit;
            this.DurationInSeconds = data.DurationInSeconds;
            // A positive RemainingSeconds from the server resumes a cooldown already in progress;
            // zero or less leaves no timer running.
            if (data.RemainingSeconds > 0)
            {
                this.StartCooldownTimer(data.RemainingSeconds);
            }
        }
        
        public event Action Deactivated;

        public int DurationInSeconds { get; set; }
        public int RemainingSeconds
        {
            get
            {
                // Truncates toward zero and goes negative once the end has passed, so 2.7 seconds
                // left reads as 2.
                return (int)(this._coolDownEnd - DateTime.Now).TotalSeconds;
            }
        }

        private void StartCooldownTimer(int remainingSeconds)
        {
            this._coolDownEnd = DateTime.Now.AddSeconds(remainingSeconds);
            // Removing before adding keeps the handler subscribed at most once when the timer
            // restarts.
            JellyServiceLocator.CoroutineService.EachSecond -= this.OnEachSecond;
            JellyServiceLocator.CoroutineService.EachSecond += this.OnEachSecond;
        }
        
        private void OnEachSecond()
        {
            if (this.RemainingSeconds <= 0)
            {
                // Only unsubscribes the handler; no event is raised when the cooldown ends.
                JellyServiceLocator.CoroutineService.EachSecond -= this.OnEachSecond;                
            }
        }

        public void Deactivate()
        {
            if (!this.IsActive)
            {
                return;
            }

            this.IsActive = false;
            // The cooldown starts only on a real change from active to inactive, because repeated
            // calls return early above.
            this.StartCooldownTimer(this.DurationInSeconds);
            this.Deactivated.SafeInvoke();
        }
    }
}
