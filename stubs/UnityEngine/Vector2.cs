// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return default(Vector2); } }
        public static Vector2 one { get { return default(Vector2); } }
        public static Vector2 down { get { return default(Vector2); } }
        public static float Angle(Vector2 from, Vector2 to) { return 0; }
        public static float Distance(Vector2 a, Vector2 b) { return 0; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return default(Vector2); }
        public static Vector2 operator /(Vector2 a, float d) { return default(Vector2); }
        public static implicit operator Vector2(Vector3 v) { return default(Vector2); }
        public static implicit operator Vector3(Vector2 v) { return default(Vector3); }
    }
}
