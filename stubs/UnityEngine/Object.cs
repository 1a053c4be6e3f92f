// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Object, Component, Behaviour and ScriptableObject are never named by a script; they carry inherited members.
    public class Object
    {
        public string name { get; set; }
        public static implicit operator bool(Object exists) { return false; }
        public static void DestroyImmediate(Object obj) { }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return null; }
    }
}
