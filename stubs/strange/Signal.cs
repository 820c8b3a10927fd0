// Replacement for StrangeIoC's signal extension (strange.extensions.signal.api/impl: Signal, Signal<T1..T4>):
// written from the game's callers.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.api
{
    /// <summary>What the signal command binder sees of a signal: untyped dispatch and the payload types.</summary>
    public interface IBaseSignal
    {
        void Dispatch(object[] args);
        void AddListener(Action<IBaseSignal, object[]> callback);
        void RemoveListener(Action<IBaseSignal, object[]> callback);
        List<Type> GetTypes();
    }
}

namespace strange.extensions.signal.impl
{
    using strange.extensions.signal.api;

    public class BaseSignal : IBaseSignal
    {
        private Action<IBaseSignal, object[]> _baseListener;

        /// <summary>Calls the untyped listeners (the command binder's) with the payload.</summary>
        public void Dispatch(object[] args)
        {
            _baseListener?.Invoke(this, args);
        }

        public void AddListener(Action<IBaseSignal, object[]> callback)
        {
            _baseListener = AddUnique(_baseListener, callback);
        }

        public void RemoveListener(Action<IBaseSignal, object[]> callback)
        {
            _baseListener -= callback;
        }

        public virtual List<Type> GetTypes()
        {
            return new List<Type>();
        }

        protected static T AddUnique<T>(T listeners, T callback) where T : Delegate
        {
            if (listeners != null && Array.IndexOf(listeners.GetInvocationList(), callback) >= 0)
            {
                return listeners;
            }
            return (T)Delegate.Combine(listeners, callback);
        }
    }

    public class Signal : BaseSignal
    {
        private Action _listener;
        private Action _onceListener;

        public void AddListener(Action callback) { _listener = AddUnique(_listener, callback); }
        public void AddOnce(Action callback) { _onceListener = AddUnique(_onceListener, callback); }
        public void RemoveListener(Action callback) { _listener -= callback; _onceListener -= callback; }
        public void RemoveAllListeners() { _listener = null; _onceListener = null; }

        public void Dispatch()
        {
            _listener?.Invoke();
            Action once = _onceListener;
            _onceListener = null;
            once?.Invoke();
            Dispatch(new object[0]);
        }
    }

    public class Signal<T> : BaseSignal
    {
        private Action<T> _listener;
        private Action<T> _onceListener;

        public void AddListener(Action<T> callback) { _listener = AddUnique(_listener, callback); }
        public void AddOnce(Action<T> callback) { _onceListener = AddUnique(_onceListener, callback); }
        public void RemoveListener(Action<T> callback) { _listener -= callback; _onceListener -= callback; }
        public void RemoveAllListeners() { _listener = null; _onceListener = null; }
        public override List<Type> GetTypes() { return new List<Type> { typeof(T) }; }

        public void Dispatch(T type1)
        {
            _listener?.Invoke(type1);
            Action<T> once = _onceListener;
            _onceListener = null;
            once?.Invoke(type1);
            Dispatch(new object[] { type1 });
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        private Action<T, U> _listener;
        private Action<T, U> _onceListener;

        public void AddListener(Action<T, U> callback) { _listener = AddUnique(_listener, callback); }
        public void AddOnce(Action<T, U> callback) { _onceListener = AddUnique(_onceListener, callback); }
        public void RemoveListener(Action<T, U> callback) { _listener -= callback; _onceListener -= callback; }
        public void RemoveAllListeners() { _listener = null; _onceListener = null; }
        public override List<Type> GetTypes() { return new List<Type> { typeof(T), typeof(U) }; }

        public void Dispatch(T type1, U type2)
        {
            _listener?.Invoke(type1, type2);
            Action<T, U> once = _onceListener;
            _onceListener = null;
            once?.Invoke(type1, type2);
            Dispatch(new object[] { type1, type2 });
        }
    }

    public class Signal<T, U, V> : BaseSignal
    {
        private Action<T, U, V> _listener;
        private Action<T, U, V> _onceListener;

        public void AddListener(Action<T, U, V> callback) { _listener = AddUnique(_listener, callback); }
        public void AddOnce(Action<T, U, V> callback) { _onceListener = AddUnique(_onceListener, callback); }
        public void RemoveListener(Action<T, U, V> callback) { _listener -= callback; _onceListener -= callback; }
        public void RemoveAllListeners() { _listener = null; _onceListener = null; }
        public override List<Type> GetTypes() { return new List<Type> { typeof(T), typeof(U), typeof(V) }; }

        public void Dispatch(T type1, U type2, V type3)
        {
            _listener?.Invoke(type1, type2, type3);
            Action<T, U, V> once = _onceListener;
            _onceListener = null;
            once?.Invoke(type1, type2, type3);
            Dispatch(new object[] { type1, type2, type3 });
        }
    }

    public class Signal<T, U, V, W> : BaseSignal
    {
        private Action<T, U, V, W> _listener;
        private Action<T, U, V, W> _onceListener;

        public void AddListener(Action<T, U, V, W> callback) { _listener = AddUnique(_listener, callback); }
        public void AddOnce(Action<T, U, V, W> callback) { _onceListener = AddUnique(_onceListener, callback); }
        public void RemoveListener(Action<T, U, V, W> callback) { _listener -= callback; _onceListener -= callback; }
        public void RemoveAllListeners() { _listener = null; _onceListener = null; }
        public override List<Type> GetTypes() { return new List<Type> { typeof(T), typeof(U), typeof(V), typeof(W) }; }

        public void Dispatch(T type1, U type2, V type3, W type4)
        {
            _listener?.Invoke(type1, type2, type3, type4);
            Action<T, U, V, W> once = _onceListener;
            _onceListener = null;
            once?.Invoke(type1, type2, type3, type4);
            Dispatch(new object[] { type1, type2, type3, type4 });
        }
    }
}
