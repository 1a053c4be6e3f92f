// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Random
    {
        public static float Range(float minInclusive, float maxInclusive) { return 0; }
        public static int Range(int minInclusive, int maxExclusive) { return 0; }
    }
}
