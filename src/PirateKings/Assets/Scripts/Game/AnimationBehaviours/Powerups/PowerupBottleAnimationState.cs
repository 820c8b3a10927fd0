/*
 * Three bottle animation phases: Prep is zero, then Jump, then GoToWheel at two.
 */
using UnityEngine;

namespace PirateKings.Assets.Scripts.Game.AnimationBehaviours.Powerups
{
    public enum PowerupBottleAnimationState
    {
        Prep,
        Jump,
        GoToWheel
    }
}
