// Stand-in for the Smackware TWeener package's Smackware.TWeener.Vector3Tween: a component that moves its object's
// position from From to To over a time (the given one, or its Duration when the given one is negative), one step
// each frame, then reports success through the TweenResult that Play returned.
using System;
using UnityEngine;

namespace Smackware.TWeener
{
    public class Vector3Tween : MonoBehaviour
    {
        public Vector3 From;
        public Vector3 To;
        public float Duration = 1f;

        private TweenResult _result;
        private Action<Vector3> _onUpdate;
        private float _duration;
        private float _elapsed;

        public TweenResult Play(float duration, EasingType easing, Action<Vector3> onUpdate)
        {
            _duration = duration < 0f ? Duration : duration;
            _elapsed = 0f;
            _onUpdate = onUpdate;
            _result = new TweenResult();
            Apply(From);
            if (_duration <= 0f)
            {
                Finish();
            }
            return _result;
        }

        private void Update()
        {
            if (_result == null || _result.IsSuccess)
            {
                return;
            }

            _elapsed += Time.deltaTime;
            if (_elapsed >= _duration)
            {
                Finish();
                return;
            }
            Apply(Vector3.Lerp(From, To, _elapsed / _duration));
        }

        private void Finish()
        {
            Apply(To);
            _result.Succeed();
        }

        private void Apply(Vector3 value)
        {
            transform.position = value;
            if (_onUpdate != null)
            {
                _onUpdate(value);
            }
        }
    }
}
