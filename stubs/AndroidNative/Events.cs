// Stand-in for the Android native plugin's events: a named event with its data and a dispatcher that calls listeners at once.
using System;
using System.Collections.Generic;

namespace UnionAssets.FLE
{
    public class CEvent
    {
        public CEvent(string name, object data)
        {
            this.name = name;
            this.data = data;
        }

        public string name { get; private set; }
        public object data { get; private set; }
    }

    public class EventDispatcher
    {
        private readonly Dictionary<string, List<Action<CEvent>>> _listeners = new Dictionary<string, List<Action<CEvent>>>();

        public void addEventListener(string name, Action<CEvent> handler)
        {
            if (!_listeners.ContainsKey(name))
            {
                _listeners[name] = new List<Action<CEvent>>();
            }
            _listeners[name].Add(handler);
        }

        // Calls the listeners of this name at once; a copy is walked, so a listener may add
        // listeners or cause another dispatch.
        protected internal void dispatch(string name, object data)
        {
            if (!_listeners.ContainsKey(name))
            {
                return;
            }
            CEvent e = new CEvent(name, data);
            foreach (Action<CEvent> handler in _listeners[name].ToArray())
            {
                handler(e);
            }
        }
    }
}
