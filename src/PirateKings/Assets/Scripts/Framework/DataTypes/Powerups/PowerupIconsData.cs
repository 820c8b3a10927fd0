/*
 * Builds a lookup from powerup type to icon sprite out of an array of serializable type-and-sprite
 * pairs, and serves it through a read-only indexer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    public class PowerupIconsData
    {
        private readonly IDictionary<PowerupType, Sprite> _powerupTypeToSprite;

        public PowerupIconsData(PowerUpTypeToSprite[] sprites)
        {
            _powerupTypeToSprite = new Dictionary<PowerupType, Sprite>();

            foreach (PowerUpTypeToSprite powerUpTypeToSprite in sprites)
            {
                // When a type appears more than once, the first pair wins and later pairs are
                // ignored.
                if (!_powerupTypeToSprite.ContainsKey(powerUpTypeToSprite.Type))
                {
                    _powerupTypeToSprite.Add(powerUpTypeToSprite.Type, powerUpTypeToSprite.PowerupIcon);
                }
            }
        }

        public Sprite this[PowerupType type]
        {
            get
            {
                // A type with no pair throws KeyNotFoundException.
                return _powerupTypeToSprite[type];
            }
        }
    }

    /// <summary>
    /// Serializable so the pair can be edited as a Unity field.
    /// </summary>
    [System.Serializable]
    public class PowerUpTypeToSprite
    {
        [SerializeField]
        public PowerupType Type;

        [SerializeField]
        public Sprite PowerupIcon;
    }
}
