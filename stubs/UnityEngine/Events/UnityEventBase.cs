// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// The listener list shared by the UnityEvent classes. Invoking walks a copy, so listeners added or
    /// removed meanwhile do not disturb the call.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        internal void Add(Delegate call)
        {
            listeners.Add(call);
        }

        internal void Remove(Delegate call)
        {
            int index = listeners.LastIndexOf(call);
            if (index >= 0)
            {
                listeners.RemoveAt(index);
            }
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        internal Delegate[] Snapshot()
        {
            return listeners.ToArray();
        }

        /// <summary>A new event of the same type whose listeners are these, each passed through remap (Instantiate).</summary>
        internal UnityEventBase CloneWith(Func<Delegate, Delegate> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.listeners = listeners.ConvertAll(d => remap(d));
            return copy;
        }
    }
}
