// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float a;
        public Color(float r, float g, float b, float a) { this.a = a; }
        public static Color white { get { return default(Color); } }
        public static Color Lerp(Color a, Color b, float t) { return default(Color); }
        public static Color operator *(Color a, float b) { return default(Color); }
        public static implicit operator Color(Color32 c) { return default(Color); }
    }
}
