/*
 * Adds the full duration and the seconds still left; TimedPowerup clamps negative remaining values
 * to 0.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData
{
    public class TimedPowerupServerData : PowerupServerData
    {
        public int DurationInSeconds;
        public int RemainingSeconds;
    }
}
