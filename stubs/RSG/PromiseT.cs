// Stand-in for RSG.Promise<T> of the RSG promises library (1.x API), doing the real work: a promise of a value.
// Resolve/Reject run the handlers synchronously, in the order they were added; a handler added to a settled promise
// runs at once. Then(Action<T>) gives back a promise of the same value; a handler that throws rejects the promise it
// returned. Catch runs its handler and passes the rejection on (so a Done after it does not run), marked as handled.
// A rejection that reaches Done with no handler, unhandled, or an exception thrown by a Done handler, is written to
// the console's error stream.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        private List<Action<PromisedT>> _resolveHandlers = new List<Action<PromisedT>>();
        private List<Action<Exception, bool>> _rejectHandlers = new List<Action<Exception, bool>>();
        private PromisedT _resolveValue;
        private Exception _rejectionException;
        private bool _rejectionHandled;

        public PromiseState CurState { get; private set; }

        public Promise()
        {
            CurState = PromiseState.Pending;
        }

        public void Resolve(PromisedT value)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to resolve a promise that is already in state: " + CurState);
            }

            CurState = PromiseState.Resolved;
            _resolveValue = value;
            var handlers = _resolveHandlers;
            ClearHandlers();
            foreach (var handler in handlers)
            {
                handler(value);
            }
        }

        public void Reject(Exception ex)
        {
            Reject(ex, false);
        }

        internal void Reject(Exception ex, bool handled)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to reject a promise that is already in state: " + CurState);
            }

            CurState = PromiseState.Rejected;
            _rejectionException = ex;
            _rejectionHandled = handled;
            var handlers = _rejectHandlers;
            ClearHandlers();
            foreach (var handler in handlers)
            {
                handler(ex, handled);
            }
        }

        private void ClearHandlers()
        {
            _resolveHandlers = new List<Action<PromisedT>>();
            _rejectHandlers = new List<Action<Exception, bool>>();
        }

        internal void AddHandlers(Action<PromisedT> onResolved, Action<Exception, bool> onRejected)
        {
            switch (CurState)
            {
                case PromiseState.Pending:
                    _resolveHandlers.Add(onResolved);
                    _rejectHandlers.Add(onRejected);
                    break;
                case PromiseState.Resolved:
                    onResolved(_resolveValue);
                    break;
                default:
                    onRejected(_rejectionException, _rejectionHandled);
                    break;
            }
        }

        // Settles target as the given promise settles.
        internal static void Forward(IPromise<PromisedT> from, Promise<PromisedT> target)
        {
            var promise = from as Promise<PromisedT>;
            if (promise != null)
            {
                promise.AddHandlers(target.Resolve, target.Reject);
            }
            else
            {
                from.Done(target.Resolve, target.Reject);
            }
        }

        /// <summary>
        /// A null onResolved throws inside the try here and so rejects the returned promise, where
        /// RSG skips a null handler and resolves.
        /// </summary>
        public IPromise<PromisedT> Then(Action<PromisedT> onResolved)
        {
            var result = new Promise<PromisedT>();
            AddHandlers(value =>
            {
                try
                {
                    onResolved(value);
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                result.Resolve(value);
            }, result.Reject);
            return result;
        }

        public IPromise Then(Func<PromisedT, IPromise> onResolved)
        {
            var result = new Promise();
            AddHandlers(value =>
            {
                IPromise next;
                try
                {
                    next = onResolved(value);
                    if (next == null)
                    {
                        throw new NullReferenceException("Then handler returned no promise");
                    }
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                Promise.Forward(next, result);
            }, result.Reject);
            return result;
        }

        public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved)
        {
            var result = new Promise<ConvertedT>();
            AddHandlers(value =>
            {
                IPromise<ConvertedT> next;
                try
                {
                    next = onResolved(value);
                    if (next == null)
                    {
                        throw new NullReferenceException("Then handler returned no promise");
                    }
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                Promise<ConvertedT>.Forward(next, result);
            }, result.Reject);
            return result;
        }

        public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> transform)
        {
            var result = new Promise<ConvertedT>();
            AddHandlers(value =>
            {
                ConvertedT converted;
                try
                {
                    converted = transform(value);
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                result.Resolve(converted);
            }, result.Reject);
            return result;
        }

        public IPromise<PromisedT> Catch(Action<Exception> onRejected)
        {
            var result = new Promise<PromisedT>();
            AddHandlers(result.Resolve, (ex, handled) =>
            {
                try
                {
                    onRejected(ex);
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                result.Reject(ex, true);
            });
            return result;
        }

        public void Done(Action<PromisedT> onResolved, Action<Exception> onRejected)
        {
            AddHandlers(value => Run(() => onResolved(value)), (ex, handled) => Run(() => onRejected(ex)));
        }

        public void Done(Action<PromisedT> onResolved)
        {
            AddHandlers(value => Run(() => onResolved(value)), (ex, handled) =>
            {
                if (!handled)
                {
                    Promise.ReportUnhandled(ex);
                }
            });
        }

        public void Done()
        {
            Done(value => { });
        }

        /// <summary>
        /// Exceptions from Done handlers go through Promise.ReportUnhandled to the console's error
        /// stream, not to RSG's UnhandledException event.
        /// </summary>
        private static void Run(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                Promise.ReportUnhandled(e);
            }
        }

        public static IPromise<PromisedT> Resolved(PromisedT value)
        {
            var promise = new Promise<PromisedT>();
            promise.Resolve(value);
            return promise;
        }

        public static IPromise<PromisedT> Rejected(Exception ex)
        {
            var promise = new Promise<PromisedT>();
            promise.Reject(ex);
            return promise;
        }

        // Resolves with every value, in the order of the promises, when all have resolved; rejects with the first
        // rejection.
        public static IPromise<IEnumerable<PromisedT>> All(IEnumerable<IPromise<PromisedT>> promises)
        {
            var list = new List<IPromise<PromisedT>>(promises);
            var values = new PromisedT[list.Count];
            var result = new Promise<IEnumerable<PromisedT>>();
            var remaining = list.Count;
            if (remaining == 0)
            {
                result.Resolve(values);
                return result;
            }

            for (var i = 0; i < list.Count; i++)
            {
                var index = i;
                list[i].Done(value =>
                {
                    values[index] = value;
                    remaining--;
                    if (remaining == 0 && result.CurState == PromiseState.Pending)
                    {
                        result.Resolve(values);
                    }
                }, ex =>
                {
                    if (result.CurState == PromiseState.Pending)
                    {
                        result.Reject(ex);
                    }
                });
            }
            return result;
        }
    }
}
