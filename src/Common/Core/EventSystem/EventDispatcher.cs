/*
 * Typed publish/subscribe hub: each event type maps to one combined Action<TEvent> delegate,
 * stored as object so all event types share one dictionary. Listen adds to that delegate, Remove
 * takes away one callback or drops the whole type, and PostEvent invokes it synchronously in the
 * calling code.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.Common.Core.EventSystem
{
    public class EventDispatcher<T> where T : IEvent
    {
        [ShowInInspector]
        private readonly Dictionary<Type, object> _listeners = new Dictionary<Type, object>();

        // 发送事件
        public void PostEvent<TEvent>(TEvent someEvent) where TEvent : T
        {
            Debug.Log("发送事件 : " + typeof(TEvent).Name);
            // Lookup uses the exact generic argument, so listeners of a base event type are not
            // called when a derived TEvent is posted.
            if (_listeners.TryGetValue(typeof(TEvent), out var listener))
            {
                (listener as Action<TEvent>)?.Invoke(someEvent);
            }
        }

        public void Listen<TEvent>(Action<TEvent> callback) where TEvent : T
        {
            var type = typeof(TEvent);
            if (!_listeners.TryGetValue(type, out var listener))
            {
                _listeners.Add(type, callback);
                return;
            }

            var listenerEvent = listener as Action<TEvent>;
            listenerEvent += callback;

            _listeners[type] = listenerEvent;
        }

        public void Remove<TEvent>(Action<TEvent> callback) where TEvent : T
        {
            var type = typeof(TEvent);
            if (_listeners.TryGetValue(type, out var listener))
            {
                var listenerEvent = listener as Action<TEvent>;
                // Removing the last callback stores null under the type; PostEvent's ?. skips it,
                // and a later Listen's += on null yields just the new callback.
                listenerEvent -= callback;
                _listeners[type] = listenerEvent;
            }
        }

        public void Remove<TEvent>() where TEvent : T
        {
            var type = typeof(TEvent);
            _listeners.Remove(type);
        }

        public void Close()
        {
            _listeners.Clear();
        }
    }
}
