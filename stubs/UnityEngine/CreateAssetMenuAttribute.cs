// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Editor menu entry for a ScriptableObject class; nothing reads it here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }

        public string menuName { get; set; }
    }
}
