/*
 * Keeps a list of listeners per event name and calls them in the order they were added. Dispatch
 * casts each stored delegate to Action<T>, so every listener and dispatch of one name must use the
 * same T.
 */
using System;
using System.Collections.Generic;

namespace Engine
{
    /// <summary>
    /// Named events with one typed value; listeners are called in the order they were added.
    /// </summary>
    public class EventDispatcher
    {
        readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        public void AddEventListener<T>(string name, Action<T> listener)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(name, out list))
                listeners[name] = list = new List<Delegate>();
            list.Add(listener);
        }

        /// <summary>
        /// Removes only the first equal delegate, so a listener added twice stays registered once.
        /// </summary>
        public void RemoveEventListener<T>(string name, Action<T> listener)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(name, out list))
                list.Remove(listener);
        }

        public void DispatchEvent<T>(string name, T value)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(name, out list))
                return;
            // Iterating a copy lets listeners add or remove listeners during a dispatch; such
            // changes take effect from the next dispatch.
            foreach (Delegate listener in list.ToArray())
                ((Action<T>)listener)(value);
        }
    }
}
