// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
// EngineHost is the stand-in's own: it does the host's part that Unity's player does (frame loop,
// touch screen, loading a scene, setting serialized fields). The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// One frame: Time advances, then Awake/Start/Update, due Invokes and coroutines, queued destroys.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60f) { }

        /// <summary>
        /// Frame steps until the given time has passed.
        /// </summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f) { }

        /// <summary>
        /// Destroys every object and scene builder and sets the clock, the touch screen and Random back.
        /// </summary>
        public static void Reset() { }

        /// <summary>
        /// Sets a field as a loaded scene sets a [SerializeField] (private fields of base classes too).
        /// </summary>
        public static void SetField(object target, string fieldName, object value) { }

        /// <summary>
        /// Starts building a scene in code: components added until EndBuild wake (Awake, OnEnable)
        /// only then, after the builder has set their fields, as Unity wakes a loaded scene.
        /// </summary>
        public static void BeginBuild() { }

        /// <summary>
        /// Ends the build: wakes what was added during it.
        /// </summary>
        public static void EndBuild() { }

        /// <summary>
        /// Registers the code that builds a scene; SceneManagement.SceneManager.LoadScene runs it.
        /// </summary>
        public static void RegisterScene(string sceneName, Action build) { }

        public static void PressFinger(int fingerId, Vector2 screenPosition) { }

        public static void MoveFinger(int fingerId, Vector2 screenPosition) { }

        public static void LiftFinger(int fingerId) { }
    }
}
