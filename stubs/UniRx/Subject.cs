// Stand-in for UniRx.Subject<T>, doing the real work: passes each OnNext/OnError/OnCompleted to its observers.
// Once it has ended (OnError or OnCompleted) it passes nothing more, and an observer subscribing later is told at once
// how it ended.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();
        private bool _isStopped;
        private Exception _error;

        public void OnNext(T value)
        {
            if (_isStopped)
            {
                return;
            }
            foreach (var observer in _observers.ToArray())
            {
                observer.OnNext(value);
            }
        }

        /// <summary>
        /// A null error is not refused here, where UniRx's Subject throws ArgumentNullException; it
        /// still stops the subject, and a later subscriber is then told OnCompleted.
        /// </summary>
        public void OnError(Exception error)
        {
            if (_isStopped)
            {
                return;
            }
            _isStopped = true;
            _error = error;
            var observers = _observers.ToArray();
            _observers.Clear();
            foreach (var observer in observers)
            {
                observer.OnError(error);
            }
        }

        public void OnCompleted()
        {
            if (_isStopped)
            {
                return;
            }
            _isStopped = true;
            var observers = _observers.ToArray();
            _observers.Clear();
            foreach (var observer in observers)
            {
                observer.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_isStopped)
            {
                if (_error != null)
                {
                    observer.OnError(_error);
                }
                else
                {
                    observer.OnCompleted();
                }
                return new AnonymousDisposable(null);
            }

            _observers.Add(observer);
            return new AnonymousDisposable(() => _observers.Remove(observer));
        }
    }
}
