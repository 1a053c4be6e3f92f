// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Quaternion
    {
        public Vector3 eulerAngles { get { return default(Vector3); } }
        public static Quaternion identity { get { return default(Quaternion); } }
        public static Quaternion Euler(Vector3 euler) { return default(Quaternion); }
    }
}
