// Stand-in for the Smackware TWeener package's handle on a running tween: callbacks given to WhenSuccess run when
// the tween reaches its end (at once if it already has).
using System;
using System.Collections.Generic;

namespace Smackware.TWeener
{
    public class TweenResult
    {
        private readonly List<Action> _onSuccess = new List<Action>();

        public bool IsSuccess { get; private set; }

        public TweenResult WhenSuccess(Action callback)
        {
            if (IsSuccess)
            {
                callback();
            }
            else
            {
                _onSuccess.Add(callback);
            }
            return this;
        }

        internal void Succeed()
        {
            if (IsSuccess)
            {
                return;
            }
            IsSuccess = true;
            var callbacks = _onSuccess.ToArray();
            _onSuccess.Clear();
            foreach (var callback in callbacks)
            {
                callback();
            }
        }
    }
}
