/*
 * Shared base for powerups that copies the store-facing fields from server data, tracks whether
 * the powerup is active, and can announce activation through an event that carries its Type.
 * Subclasses set Type in their own constructors, after this base constructor has run. Instances
 * sort by their store index.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    using System;

    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData;

    using global::JellyTools.Extensions;

    public abstract class PowerupBase : IComparable, IDisposable
    {
        protected PowerupBase(PowerupServerData data)
        {
            Description = data.Description;
            Name = data.PowerupName;
            PremiumItemID = data.PremiumItemID;
            LocationAtStore = data.IndexAtStore;
        }

        public event Action<PowerupType> Activated;

        public string Name { get; set; }
        public string Description { get; set; }
        public PowerupType Type { get; set; }
        public bool IsActive { get; protected set; }
        public string PremiumItemID { get; private set; }
        public int LocationAtStore { get; private set; }
        
        public virtual void Activate(bool notifyGameAboutActivation)
        {
            IsActive = true;
            // Passing false marks the powerup active without raising Activated.
            if (notifyGameAboutActivation)
            {
                InvokeActivatedEvent();
            }
        }
        
        protected void InvokeActivatedEvent()
        {
            Activated.SafeInvoke(Type);
        }

        public int CompareTo(object powerup)
        {
            // A null argument sorts before any powerup.
            if (powerup == null)
            {
                return 1;
            }
            PowerupBase otherPowerup = powerup as PowerupBase;
            if (otherPowerup == null)
            {
                throw new ArgumentException("Object is not a Powerup");
            }
            // Orders by store position: index 2 compared with index 5 gives a negative result, so
            // sorting produces store order.
            return this.LocationAtStore.CompareTo(otherPowerup.LocationAtStore);
        }

        public virtual void Dispose()
        {
            // Drops all Activated subscribers at once; TimedPowerup's override calls this after
            // its own cleanup.
            this.Activated = null;
        }
    }
}
