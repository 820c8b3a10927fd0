/*
 * Untimed powerup with a float multiplier whose active state is taken straight from server data,
 * without raising Activated; activating it also asks the completed-islands data manager to update
 * the cash rate.
 */
using Assets.Scripts.Web_Service;

using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups
{
    public class MinersSpeedPowerup : PowerupBase
    {
        public MinersSpeedPowerup(MinersSpeedPowerupServerData data) : base(data)
        {
            this.Type = PowerupType.MinersSpeed;
            this.IsActive = data.IsActive;
            this.Multiplier = data.Multiplier;
        }

        public float Multiplier { get; set; }

        public override void Activate(bool notifyGameAboutActivation)
        {
            base.Activate(notifyGameAboutActivation);
            // Runs after base activation, so IsActive is already true when the rate is updated.
            CompletedIslandsDataManager.UpdateCashRate();
        }
    }
}
