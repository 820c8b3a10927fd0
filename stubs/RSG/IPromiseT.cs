// Stand-in for RSG.IPromise<T> of the RSG promises library (1.x API): a promise of a value.
// Then(Action<T>) and Catch give back a promise of the same value, as the 1.x API does.
using System;

namespace RSG
{
    public interface IPromise<PromisedT>
    {
        IPromise<PromisedT> Then(Action<PromisedT> onResolved);

        IPromise Then(Func<PromisedT, IPromise> onResolved);

        IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved);

        IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> transform);

        IPromise<PromisedT> Catch(Action<Exception> onRejected);

        void Done(Action<PromisedT> onResolved, Action<Exception> onRejected);

        void Done(Action<PromisedT> onResolved);

        void Done();
    }
}
