// Stand-in for UniRx's AsyncOperation extensions: AsAsyncOperationObservable gives the operation, then completes,
// once the operation is done (checked each frame on the MainThreadDispatcher).
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public static class AsyncOperationExtensions
    {
        /// <summary>
        /// UniRx's version also takes an optional progress reporter; this stub has none, and
        /// disposing only suppresses the result.
        /// </summary>
        public static IObservable<AsyncOperation> AsAsyncOperationObservable(this AsyncOperation asyncOperation)
        {
            return new AnonymousObservable<AsyncOperation>(observer =>
            {
                var cancelled = false;
                MainThreadDispatcher.StartCoroutine(WaitForOperation(asyncOperation, observer, () => cancelled));
                return new AnonymousDisposable(() => cancelled = true);
            });
        }

        private static IEnumerator WaitForOperation(AsyncOperation asyncOperation, IObserver<AsyncOperation> observer,
            Func<bool> isCancelled)
        {
            while (!asyncOperation.isDone)
            {
                yield return null;
            }

            if (!isCancelled())
            {
                observer.OnNext(asyncOperation);
                observer.OnCompleted();
            }
        }
    }
}
