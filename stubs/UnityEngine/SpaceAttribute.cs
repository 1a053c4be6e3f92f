// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Inspector gap above a field; nothing reads it here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute()
        {
        }

        public SpaceAttribute(float height)
        {
        }
    }
}
