// Stand-in for UniRx.IObservable<T> (UniRx has its own, beside System.IObservable<T>): a source of values.
using System;

namespace UniRx
{
    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }
}
