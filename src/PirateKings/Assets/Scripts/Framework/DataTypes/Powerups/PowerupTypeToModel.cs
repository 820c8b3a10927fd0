using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    // The bottle model the powerup fx flies in for a powerup type (PowerupFxManager's table)
    [System.Serializable]
    public class PowerupTypeToModel
    {
        [SerializeField]
        public PowerupType Type;

        [SerializeField]
        public GameObject Model;
    }
}
