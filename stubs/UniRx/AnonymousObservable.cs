// Part of the UniRx stand-in (not a UniRx type callers name): an observable made from its subscribe function.
using System;

namespace UniRx
{
    internal class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> _subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            _subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _subscribe(observer) ?? new AnonymousDisposable(null);
        }
    }
}
