// Part of the UniRx stand-in (not a UniRx type callers name): runs an action on the first Dispose.
using System;

namespace UniRx
{
    internal class AnonymousDisposable : IDisposable
    {
        private Action _dispose;

        public AnonymousDisposable(Action dispose)
        {
            _dispose = dispose;
        }

        public void Dispose()
        {
            var dispose = _dispose;
            _dispose = null;
            if (dispose != null)
            {
                dispose();
            }
        }
    }
}
