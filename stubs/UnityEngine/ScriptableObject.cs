// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A data object outside the scene; CreateInstance makes one and sends it Awake and OnEnable.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject created = (ScriptableObject)Activator.CreateInstance(type, true);
            foreach (string message in new[] { "Awake", "OnEnable" })
            {
                Behaviour.FindMethod(type, message)?.Invoke(created, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            return created;
        }
    }
}
