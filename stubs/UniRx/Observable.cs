// Stand-in for UniRx.Observable, doing the real work for the members the game calls: Empty, WhenAll, DoOnCompleted
// and Throttle (timed on the MainThreadDispatcher's coroutines, so in game time).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        // Completes at once, giving nothing.
        public static IObservable<T> Empty<T>()
        {
            return new AnonymousObservable<T>(observer =>
            {
                observer.OnCompleted();
                // The subscription given back is null here, where UniRx's Empty gives
                // Disposable.Empty.
                return null;
            });
        }

        // Gives, once every source has completed, the last value of each (default where a source gave none), in the
        // order of the sources, then completes. The first error of any source is passed on and ends it.
        public static IObservable<T[]> WhenAll<T>(IEnumerable<IObservable<T>> sources)
        {
            var sourceList = new List<IObservable<T>>(sources);
            return new AnonymousObservable<T[]>(observer =>
            {
                var values = new T[sourceList.Count];
                var remaining = sourceList.Count;
                var stopped = false;
                var subscriptions = new List<IDisposable>();
                var disposeAll = new AnonymousDisposable(() =>
                {
                    stopped = true;
                    foreach (var subscription in subscriptions)
                    {
                        subscription.Dispose();
                    }
                });

                if (remaining == 0)
                {
                    observer.OnNext(values);
                    observer.OnCompleted();
                    return disposeAll;
                }

                for (var i = 0; i < sourceList.Count; i++)
                {
                    var index = i;
                    var completed = false;
                    subscriptions.Add(sourceList[i].Subscribe(new AnonymousObserver<T>(
                        value => values[index] = value,
                        error =>
                        {
                            if (stopped)
                            {
                                return;
                            }
                            disposeAll.Dispose();
                            observer.OnError(error);
                        },
                        () =>
                        {
                            if (stopped || completed)
                            {
                                return;
                            }
                            completed = true;
                            remaining--;
                            if (remaining == 0)
                            {
                                stopped = true;
                                observer.OnNext(values);
                                observer.OnCompleted();
                            }
                        })));
                    if (stopped)
                    {
                        break;
                    }
                }
                return disposeAll;
            });
        }

        // Runs the action when the source completes, before passing the completion on.
        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted)
        {
            return new AnonymousObservable<T>(observer => source.Subscribe(new AnonymousObserver<T>(
                observer.OnNext,
                observer.OnError,
                () =>
                {
                    try
                    {
                        onCompleted();
                    }
                    catch (Exception e)
                    {
                        observer.OnError(e);
                        return;
                    }
                    observer.OnCompleted();
                })));
        }

        // Gives a value only once dueTime has passed with no newer value; on completion gives the waiting value first.
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return new AnonymousObservable<T>(observer =>
            {
                var latest = default(T);
                var hasValue = false;
                var id = 0;
                var subscription = source.Subscribe(new AnonymousObserver<T>(
                    value =>
                    {
                        latest = value;
                        hasValue = true;
                        id++;
                        var currentId = id;
                        MainThreadDispatcher.StartCoroutine(Delay((float)dueTime.TotalSeconds, () =>
                        {
                            if (hasValue && id == currentId)
                            {
                                hasValue = false;
                                observer.OnNext(latest);
                            }
                        }));
                    },
                    error =>
                    {
                        hasValue = false;
                        id++;
                        observer.OnError(error);
                    },
                    () =>
                    {
                        if (hasValue)
                        {
                            hasValue = false;
                            observer.OnNext(latest);
                        }
                        id++;
                        observer.OnCompleted();
                    }));
                return new AnonymousDisposable(() =>
                {
                    id++;
                    hasValue = false;
                    subscription.Dispose();
                });
            });
        }

        private static IEnumerator Delay(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
