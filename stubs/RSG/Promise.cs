// Stand-in for RSG.Promise of the RSG promises library (1.x API), doing the real work: a promise that resolves
// without a value. Resolve/Reject run the handlers synchronously, in the order they were added; a handler added to a
// settled promise runs at once. A handler that throws rejects the promise it returned. Catch runs its handler and
// passes the rejection on (so a Done after it does not run), marked as handled. A rejection that reaches Done with
// no handler, unhandled, or an exception thrown by a Done handler, is written to the console's error stream.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise : IPromise
    {
        private List<Action> _resolveHandlers = new List<Action>();
        private List<Action<Exception, bool>> _rejectHandlers = new List<Action<Exception, bool>>();
        private Exception _rejectionException;
        private bool _rejectionHandled;

        public PromiseState CurState { get; private set; }

        public Promise()
        {
            CurState = PromiseState.Pending;
        }

        public void Resolve()
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Attempt to resolve a promise that is already in state: " + CurState);
            }

            CurState = PromiseState.Resolved;
            var handlers = _resolveHandlers;
            ClearHandlers();
            foreach (var handler in handlers)
            {
                handler();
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
            _resolveHandlers = new List<Action>();
            _rejectHandlers = new List<Action<Exception, bool>>();
        }

        internal void AddHandlers(Action onResolved, Action<Exception, bool> onRejected)
        {
            switch (CurState)
            {
                case PromiseState.Pending:
                    _resolveHandlers.Add(onResolved);
                    _rejectHandlers.Add(onRejected);
                    break;
                case PromiseState.Resolved:
                    onResolved();
                    break;
                default:
                    onRejected(_rejectionException, _rejectionHandled);
                    break;
            }
        }

        // Settles target as the given promise settles.
        internal static void Forward(IPromise from, Promise target)
        {
            var promise = from as Promise;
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
        /// Writes the exception to the console's error stream, where RSG instead raises its static
        /// Promise.UnhandledException event so the game's subscribed handlers can deal with it;
        /// nothing here can be subscribed to.
        /// </summary>
        internal static void ReportUnhandled(Exception ex)
        {
            Console.Error.WriteLine("RSG.Promise: unhandled rejection: " + ex);
        }

        /// <summary>
        /// A null onResolved throws inside the try here and so rejects the returned promise, where
        /// RSG skips a null handler and resolves.
        /// </summary>
        public IPromise Then(Action onResolved)
        {
            var result = new Promise();
            AddHandlers(() =>
            {
                try
                {
                    onResolved();
                }
                catch (Exception e)
                {
                    result.Reject(e);
                    return;
                }
                result.Resolve();
            }, result.Reject);
            return result;
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            var result = new Promise();
            AddHandlers(() =>
            {
                IPromise next;
                try
                {
                    next = onResolved();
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
                Forward(next, result);
            }, result.Reject);
            return result;
        }

        public IPromise<ConvertedT> Then<ConvertedT>(Func<IPromise<ConvertedT>> onResolved)
        {
            var result = new Promise<ConvertedT>();
            AddHandlers(() =>
            {
                IPromise<ConvertedT> next;
                try
                {
                    next = onResolved();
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

        public IPromise Catch(Action<Exception> onRejected)
        {
            var result = new Promise();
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

        public void Done(Action onResolved, Action<Exception> onRejected)
        {
            AddHandlers(() => Run(onResolved), (ex, handled) => Run(() => onRejected(ex)));
        }

        public void Done(Action onResolved)
        {
            AddHandlers(() => Run(onResolved), (ex, handled) =>
            {
                if (!handled)
                {
                    ReportUnhandled(ex);
                }
            });
        }

        public void Done()
        {
            Done(() => { });
        }

        private static void Run(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                ReportUnhandled(e);
            }
        }

        public static IPromise Resolved()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public static IPromise Rejected(Exception ex)
        {
            var promise = new Promise();
            promise.Reject(ex);
            return promise;
        }

        // Resolves when every promise has resolved; rejects with the first rejection.
        public static IPromise All(params IPromise[] promises)
        {
            var result = new Promise();
            var remaining = promises.Length;
            if (remaining == 0)
            {
                result.Resolve();
                return result;
            }

            foreach (var promise in promises)
            {
                promise.Done(() =>
                {
                    remaining--;
                    if (remaining == 0 && result.CurState == PromiseState.Pending)
                    {
                        result.Resolve();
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

        // Settles as the first of the promises to settle.
        public static IPromise Race(params IPromise[] promises)
        {
            if (promises.Length == 0)
            {
                throw new InvalidOperationException("At least 1 input promise must be provided for Race");
            }

            var result = new Promise();
            foreach (var promise in promises)
            {
                promise.Done(() =>
                {
                    if (result.CurState == PromiseState.Pending)
                    {
                        result.Resolve();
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
