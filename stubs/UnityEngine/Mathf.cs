// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) { return 0; }
        public static float Clamp(float value, float min, float max) { return 0; }
        public static int Clamp(int value, int min, int max) { return 0; }
        public static float Clamp01(float value) { return 0; }
        public static float Lerp(float a, float b, float t) { return 0; }
        public static float Max(float a, float b) { return 0; }
        public static float MoveTowards(float current, float target, float maxDelta) { return 0; }
        public static int FloorToInt(float f) { return 0; }
    }
}
