// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A component that can be enabled; it receives the engine's messages (Awake, OnEnable, Start, Update,
    /// LateUpdate, OnDisable, OnDestroy), found by name on its class or a base class, private or public.
    /// </summary>
    public class Behaviour : Component
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private bool isEnabled = true;
        internal bool asleep;
        internal bool awoken;
        internal bool started;
        internal bool live;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Refresh();
                }
            }
        }

        internal override void Refresh()
        {
            if (destroyed || asleep)
            {
                return;
            }
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Send("Awake");
            }
            bool shouldLive = isEnabled && gameObject.activeInHierarchy;
            if (shouldLive && !live)
            {
                live = true;
                Send("OnEnable");
            }
            else if (!shouldLive && live)
            {
                live = false;
                Send("OnDisable");
            }
            if (!gameObject.activeInHierarchy)
            {
                Coroutine.StopAll(this);
            }
        }

        /// <summary>Calls the parameterless method of that name if the class has one; returns its result.</summary>
        internal object Send(string methodName)
        {
            MethodInfo method = FindMethod(GetType(), methodName);
            return method == null ? null : method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            if (!methods.TryGetValue((type, methodName), out MethodInfo found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
                }
                methods[(type, methodName)] = found;
            }
            return found;
        }
    }
}
