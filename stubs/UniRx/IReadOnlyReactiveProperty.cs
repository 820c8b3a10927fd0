// Stand-in for UniRx.IReadOnlyReactiveProperty<T>: a value that can be read and observed.
namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }

        bool HasValue { get; }
    }
}
