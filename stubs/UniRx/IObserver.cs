// Stand-in for UniRx.IObserver<T> (UniRx has its own, beside System.IObserver<T>): what receives a source's values.
using System;

namespace UniRx
{
    public interface IObserver<T>
    {
        void OnNext(T value);

        void OnError(Exception error);

        void OnCompleted();
    }
}
