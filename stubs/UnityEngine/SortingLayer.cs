// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        public int id { get { return 0; } }
        public static SortingLayer[] layers { get { return null; } }
        public static int GetLayerValueFromName(string name) { return 0; }
    }
}
