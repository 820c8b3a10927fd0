// Stand-in for UniRx.MainThreadDispatcher: the hidden object whose coroutines run UniRx's time- and frame-based work
// (Throttle, AsAsyncOperationObservable). Made on first use, kept across scene loads.
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher _instance;

        public static new Coroutine StartCoroutine(IEnumerator routine)
        {
            return ((MonoBehaviour)Instance).StartCoroutine(routine);
        }

        private static MainThreadDispatcher Instance
        {
            get
            {
                if (_instance == null)
                {
                    var dispatcherObject = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(dispatcherObject);
                    _instance = dispatcherObject.AddComponent<MainThreadDispatcher>();
                }
                return _instance;
            }
        }
    }
}
