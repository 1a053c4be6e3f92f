// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 size { get { return default(Vector3); } }
        public Vector3 min { get { return default(Vector3); } }
        public Vector3 max { get { return default(Vector3); } }
    }
}
