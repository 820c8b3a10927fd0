// Stand-in for Unity's UnityEngine.Events.UnityEvent: the calls a scene sets (persistent: a target object and a method
// name, kept by a clone with its target in the cloned tree) and the listeners added at run time, called in that order
// by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        internal class PersistentCall
        {
            public Object Target;
            public string Method;
            // the argument set in the inspector, if any (an enum, int, string ...)
            public object Argument;
        }

        private List<PersistentCall> _persistentCalls = new List<PersistentCall>();
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        /// <summary>A call set in the scene (Unity's inspector): the host's scene builders use it.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            _persistentCalls.Add(new PersistentCall { Target = target, Method = methodName });
        }

        /// <summary>A call set in the scene with the argument the inspector gives it.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            _persistentCalls.Add(new PersistentCall { Target = target, Method = methodName, Argument = argument });
        }

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Invoke()
        {
            InvokePersistent(_persistentCalls);
            foreach (var listener in _listeners.ToArray())
                listener();
        }

        internal static void InvokePersistent(List<PersistentCall> calls, params object[] args)
        {
            foreach (var call in calls.ToArray())
            {
                if (call.Target == null) continue;
                object[] callArgs = call.Argument != null ? new[] { call.Argument } : args;
                var types = Array.ConvertAll(callArgs, a => a.GetType());
                call.Target.GetType().GetMethod(call.Method, types).Invoke(call.Target, callArgs);
            }
        }
    }

    /// <summary>An event with one argument (an input field's changed text): persistent calls get the argument too.</summary>
    [Serializable]
    public class UnityEvent<T0>
    {
        private List<UnityEvent.PersistentCall> _persistentCalls = new List<UnityEvent.PersistentCall>();

        public void AddPersistentListener(Object target, string methodName)
        {
            _persistentCalls.Add(new UnityEvent.PersistentCall { Target = target, Method = methodName });
        }

        public void Invoke(T0 arg0)
        {
            UnityEvent.InvokePersistent(_persistentCalls, arg0);
        }
    }
}
