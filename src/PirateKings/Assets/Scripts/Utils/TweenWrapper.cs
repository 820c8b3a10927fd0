/*
 * Subscribes to the tweener in the constructor and passes each float value on to the listener as a
 * long. Play forwards to the tweener. UnregisterEvents detaches the handler.
 */
using System;

namespace PirateKings.Assets.Scripts.Utils
{
    /// <summary>
    /// Runs a ValueToTween over whole amounts: each tweened value reaches the listener as a long.
    /// </summary>
    public class TweenWrapper
    {
        private readonly ValueToTween _tweener;
        private readonly Action<long> _onValueChanged;

        public TweenWrapper(ValueToTween tweener, Action<long> onValueChanged)
        {
            _tweener = tweener;
            _onValueChanged = onValueChanged;

            // The subscription lasts until UnregisterEvents is called.
            _tweener.OnValueChanged += OnTweenValueChanged;
        }

        public void Play(long from, long to, float time)
        {
            _tweener.Play(from, to, time);
        }

        public void UnregisterEvents()
        {
            _tweener.OnValueChanged -= OnTweenValueChanged;
        }

        private void OnTweenValueChanged(float currentValue)
        {
            // The cast truncates toward zero, so 12.9 reaches the listener as 12.
            if (_onValueChanged != null)
                _onValueChanged((long)currentValue);
        }
    }
}
