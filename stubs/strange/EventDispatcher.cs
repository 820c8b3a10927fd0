// Replacement for StrangeIoC's event dispatcher (strange.extensions.dispatcher.eventdispatcher.api/impl): written
// from the game's callers, which only name the type (IStrangeBaseContext.EventDispatcher).
using System;
using System.Collections.Generic;

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public interface IEventDispatcher
    {
        void AddListener(object evt, Action<object> callback);
        void RemoveListener(object evt, Action<object> callback);
        void Dispatch(object evt, object data = null);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    using strange.extensions.dispatcher.eventdispatcher.api;

    public class EventDispatcher : IEventDispatcher
    {
        private readonly Dictionary<object, Action<object>> _listeners = new Dictionary<object, Action<object>>();

        public void AddListener(object evt, Action<object> callback)
        {
            _listeners.TryGetValue(evt, out var listeners);
            _listeners[evt] = listeners + callback;
        }

        public void RemoveListener(object evt, Action<object> callback)
        {
            if (_listeners.TryGetValue(evt, out var listeners))
            {
                _listeners[evt] = listeners - callback;
            }
        }

        public void Dispatch(object evt, object data = null)
        {
            if (_listeners.TryGetValue(evt, out var listeners))
            {
                // Listeners get the data itself here, while StrangeIoC's dispatcher hands its
                // listeners an IEvent carrying the event type and the data.
                listeners?.Invoke(data);
            }
        }
    }
}
