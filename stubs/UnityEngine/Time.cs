// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return 0; } }
        public static float time { get { return 0; } }
        public static float realtimeSinceStartup { get { return 0; } }
    }
}
