/*
 * Common fields of every powerup server record; PowerupBase copies all four, and IndexAtStore
 * becomes LocationAtStore.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData
{
    public class PowerupServerData
    {
        public string PowerupName;
        public string Description;
        public string PremiumItemID;
        public int IndexAtStore;
    }
}
