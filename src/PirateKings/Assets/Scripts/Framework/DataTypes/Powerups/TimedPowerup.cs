/*
 * Runs a countdown for a powerup. The end time is fixed at construction from the server's
 * remaining seconds, activation subscribes to the shared per-second tick, and the tick stops the
 * powerup once time runs out, raising Stopped. Dispose clears the Stopped subscribers and the tick
 * subscription before clearing the base class's subscribers.
 */
using System;

using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData;

using global::JellyTools;
using global::JellyTools.Extensions;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    public class TimedPowerup : PowerupBase
    {
        private DateTime _endTime;

        public TimedPowerup(TimedPowerupServerData data) : base(data)
        {
            this.DurationInSeconds = data.DurationInSeconds;
            // Negative remaining seconds are clamped to 0 and written back into the data object
            // that was passed in.
            data.RemainingSeconds = Math.Max(0, data.RemainingSeconds);
            // The countdown starts here rather than at activation, so time spent before Activate
            // still counts.
            this._endTime = DateTime.Now.AddSeconds(data.RemainingSeconds);
        }

        public event Action<PowerupType> Stopped;

        public int DurationInSeconds { get; set; }
        public int RemainingSeconds
        {
            get
            {
                // Truncates toward zero and goes negative once the end time has passed.
                return (int)(_endTime - DateTime.Now).TotalSeconds;
            }
        }

        public override void Activate(bool notifyGameAboutActivation)
        {
            // A second activation is ignored, which also avoids a double tick subscription.
            if (IsActive)
            {
                return;
            }
            
            // Re-anchors the end time to whole seconds: with 49.6 seconds left, the end moves to
            // 49 seconds from now.
            _endTime = DateTime.Now.AddSeconds(RemainingSeconds);
            // Subscribed before base.Activate, so the tick is already in place by the time
            // Activated is raised.
            JellyServiceLocator.CoroutineService.EachSecond += CoroutineService_EachSecond;
            base.Activate(notifyGameAboutActivation);
        }

        public virtual void Stop()
        {
            if (!IsActive)
            {
                return;
            }

            JellyServiceLocator.CoroutineService.EachSecond -= CoroutineService_EachSecond;
            IsActive = false;
            this.Stopped.SafeInvoke(Type);
        }

        private void CoroutineService_EachSecond()
        {
            // With 0 seconds left at activation, the powerup stops on the first tick.
            if (RemainingSeconds <= 0)
            {
                Stop();
            }
        }

        public override void Dispose()
        {
            this.Stopped = null;
            JellyServiceLocator.CoroutineService.EachSecond -= CoroutineService_EachSecond;
            base.Dispose();
        }
    }
}
