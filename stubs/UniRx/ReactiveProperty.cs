// Stand-in for UniRx.ReactiveProperty<T>, doing the real work: holds a value; setting it to a different value tells
// the observers; a new observer is given the current value at once (when there is one).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();
        private T _value;

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            _value = initialValue;
            HasValue = true;
        }

        public bool HasValue { get; private set; }

        public T Value
        {
            get { return _value; }
            set
            {
                if (HasValue && EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                _value = value;
                HasValue = true;
                foreach (var observer in _observers.ToArray())
                {
                    observer.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            _observers.Add(observer);
            if (HasValue)
            {
                observer.OnNext(_value);
            }
            return new AnonymousDisposable(() => _observers.Remove(observer));
        }
    }
}
