using UnityEngine;

namespace PirateKings.Assets.Scripts.UI.Animations
{
    /// <summary>
    /// What a UiElementTrajectoryAnimator flies: how many copies of its prefab, from where to where, the delay between
    /// two copies, and whether the copies are destroyed when they arrive.
    /// </summary>
    public class PrefabTrajectoryAnimationRequest
    {
        public Vector3 FromPosition { get; set; }

        public Vector3 ToPosition { get; set; }

        public int ParticlesAmount { get; set; }

        public float DelayBetweenInstantiation { get; set; }

        public bool DestroyWhenTargetReached { get; set; }
    }
}
