// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Editor rule: one component of the class per object; nothing checks it here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute
    {
    }
}
