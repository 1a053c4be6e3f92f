using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Town.Tests
{
    /// <summary>
    /// A scene built in code for a test: a fresh host, a "Main Camera" and a LocalSceneManager;
    /// the test adds its objects, then Start runs the scene's first frame. Fingers and frame steps
    /// drive it from there.
    /// </summary>
    internal sealed class TownScene
    {
        private const int Finger = 0;

        /// <summary>
        /// Resets the host, makes sceneName the active scene and opens its build.
        /// </summary>
        public TownScene(string sceneName = "Test")
        {
            EngineHost.Reset();
            EngineHost.RegisterScene(sceneName, () => { });
            SceneManager.LoadScene(sceneName);
            EngineHost.BeginBuild();
            Camera camera = Add<Camera>("Main Camera", 0, 0);
            camera.transform.position = new Vector3(0f, 0f, -10f);
            LocalSceneManager manager = Add<LocalSceneManager>("LocalSceneManager");
            Set(manager, "mainCamera", camera);
        }

        /// <summary>
        /// The active scene's manager (after a scene switch, the new scene's).
        /// </summary>
        public LocalSceneManager Manager
        {
            get { return LocalSceneManager.Instance; }
        }

        /// <summary>
        /// Names of the sounds played so far in the active scene, in order.
        /// </summary>
        public List<string> Sounds
        {
            get { return Manager.SoundPlayer.Records.ConvertAll(s => s.Name); }
        }

        public GameObject Add(string name, float x = 0, float y = 0, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.position = new Vector3(x, y, 0f);
            return go;
        }

        public T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component
        {
            return Add(name, x, y, parent).AddComponent<T>();
        }

        /// <summary>
        /// Adds a box collider of that size to the component's object.
        /// </summary>
        public static BoxCollider2D Collider(Component c, float width, float height)
        {
            BoxCollider2D box = c.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            return box;
        }

        public static void Set(object target, string field, object value)
        {
            EngineHost.SetField(target, field, value);
        }

        /// <summary>
        /// Ends the build and runs the first frame: Initialize, saved data, OnSceneInitialized.
        /// </summary>
        public void Start()
        {
            EngineHost.EndBuild();
            EngineHost.Step();
        }

        public void Wait(float seconds)
        {
            EngineHost.Run(seconds);
        }

        public void Tap(Vector3 world)
        {
            EngineHost.PressFinger(Finger, Screen(world));
            EngineHost.Step();
            EngineHost.LiftFinger(Finger);
            Steps(3);
        }

        /// <summary>
        /// Presses at fromWorld, moves to toWorld over the steps, lifts, and waits a second for the
        /// drop to settle.
        /// </summary>
        public void Drag(Vector3 fromWorld, Vector3 toWorld, int steps = 10)
        {
            Hold(fromWorld, toWorld, steps);
            EngineHost.LiftFinger(Finger);
            Wait(1f);
        }

        /// <summary>
        /// Presses at fromWorld and moves to toWorld over the steps, keeping the finger down.
        /// </summary>
        public void Hold(Vector3 fromWorld, Vector3 toWorld, int steps = 10)
        {
            EngineHost.PressFinger(Finger, Screen(fromWorld));
            EngineHost.Step();
            for (int i = 1; i <= steps; i++)
            {
                EngineHost.MoveFinger(Finger, Screen(Vector3.Lerp(fromWorld, toWorld, (float)i / steps)));
                EngineHost.Step();
            }
        }

        /// <summary>
        /// Lifts the finger and runs the lift frame and the one after (a drag ends in either).
        /// </summary>
        public void Lift()
        {
            EngineHost.LiftFinger(Finger);
            Steps(2);
        }

        private static void Steps(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineHost.Step();
            }
        }

        private Vector2 Screen(Vector3 world)
        {
            return Manager.CameraController.MainCamera.WorldToScreenPoint(world);
        }
    }
}
