// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return null; } }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return default(Vector3); }
    }
}
