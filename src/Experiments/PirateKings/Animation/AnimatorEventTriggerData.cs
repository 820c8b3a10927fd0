using System;

namespace Experiments.PirateKings.Animation
{
    /// <summary>
    /// An animator state to watch, and what to call when the animator enters it and when it leaves it.
    /// </summary>
    public class AnimatorEventTriggerData
    {
        public string StateName { get; private set; }

        public Action OnEnter { get; private set; }

        public Action OnExit { get; private set; }

        public AnimatorEventTriggerData(string stateName, Action onEnter, Action onExit = null)
        {
            StateName = stateName;
            OnEnter = onEnter;
            OnExit = onExit;
        }
    }
}
