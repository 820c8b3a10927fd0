// Stand-in for Unity's engine API (UnityEngine.MonoBehaviour): coroutines, Invoke/InvokeRepeating/CancelInvoke, print.
// The engine loop (UnityEngine.StandIn.Engine) calls its Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy.
using System;
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Routes coroutine starts and stops to Coroutines, and delayed or repeating method calls to
    /// Invokes, keyed by this component; a coroutine started by name is built by calling that
    /// method through Engine.InvokeMethod.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            if (!isActiveAndEnabled && gameObject != null)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.InvokeMethod(this, methodName, value) as IEnumerator;
            if (routine == null) return null;
            if (!isActiveAndEnabled) return null;
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(string methodName) { Coroutines.StopByName(this, methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
