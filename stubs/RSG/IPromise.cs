// Stand-in for RSG.IPromise of the RSG promises library (1.x API): a promise that resolves without a value.
// Handlers run synchronously when the promise settles (or at once when it already has).
using System;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);

        IPromise Then(Func<IPromise> onResolved);

        IPromise<ConvertedT> Then<ConvertedT>(Func<IPromise<ConvertedT>> onResolved);

        IPromise Catch(Action<Exception> onRejected);

        void Done(Action onResolved, Action<Exception> onRejected);

        void Done(Action onResolved);

        void Done();
    }
}
