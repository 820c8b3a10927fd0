// Part of the UniRx stand-in (not a UniRx type callers name): an observer made from three actions. After OnError or
// OnCompleted it receives nothing more.
using System;

namespace UniRx
{
    internal class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> _onNext;
        private readonly Action<Exception> _onError;
        private readonly Action _onCompleted;
        private bool _isStopped;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            _onNext = onNext;
            _onError = onError;
            _onCompleted = onCompleted;
        }

        public void OnNext(T value)
        {
            if (!_isStopped)
            {
                _onNext(value);
            }
        }

        public void OnError(Exception error)
        {
            if (_isStopped)
            {
                return;
            }
            _isStopped = true;
            _onError(error);
        }

        public void OnCompleted()
        {
            if (_isStopped)
            {
                return;
            }
            _isStopped = true;
            _onCompleted();
        }
    }
}
