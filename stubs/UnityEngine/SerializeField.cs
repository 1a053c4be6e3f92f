// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Marks a private field as set by the scene (EngineHost.SetField) and copied by Instantiate.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
