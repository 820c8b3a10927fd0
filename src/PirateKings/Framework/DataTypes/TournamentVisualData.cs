/*
 * Sprites loaded from a tournament's asset bundle and handed to its popup data.
 */
using UnityEngine;

namespace PirateKings.Framework.DataTypes
{
    public class TournamentVisualData
    {
        public Sprite PointsSmallSprite;
        public Sprite CounterBackground;
        public Sprite CounterTimerBackground;
    }
}
