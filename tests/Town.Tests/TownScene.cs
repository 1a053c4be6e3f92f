using System;
using System.Collections.Generic;
using System.Linq;
using DPCommon;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Town.Tests
{
    /// <summary>
    /// A scene built in code for a test: a fresh host, a "Main Camera" and a LocalSceneManager;
    /// the test adds its objects, then Start runs the scene's first frame. Fingers and frame steps
    /// drive it from there. The static helpers also serve scenes built by a scene builder.
    /// </summary>
    internal sealed class TownScene
    {
        /// <summary>
        /// Resets the host, makes sceneName the active scene and opens its build.
        /// </summary>
        public TownScene(string sceneName = "Test")
        {
            EngineHost.Reset();
            EngineHost.RegisterScene(sceneName, () => { });
            SceneManager.LoadScene(sceneName);
            EngineHost.BeginBuild();
            AddCameraAndManager();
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

        /// <summary>
        /// Names of the sounds still playing in the active scene, in the order they started.
        /// </summary>
        public List<string> Playing
        {
            get { return Manager.SoundPlayer.Records.FindAll(s => s.IsPlaying).ConvertAll(s => s.Name); }
        }

        /// <summary>
        /// Sounds, with that part (a prefix the names share) cut out of each name.
        /// </summary>
        public List<string> SoundsWithout(string part)
        {
            return Sounds.ConvertAll(n => n.Replace(part, ""));
        }

        /// <summary>
        /// A "Main Camera" at z = -10 and a LocalSceneManager that uses it, as every scene has.
        /// </summary>
        public static LocalSceneManager AddCameraAndManager()
        {
            Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.transform.position = V(0, 0, -10);
            return Set(new GameObject("LocalSceneManager").AddComponent<LocalSceneManager>(), "mainCamera", camera);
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
        /// A T (an area, a touch receiver) with a width x height box collider, square when no height
        /// is given; named after its type when name is null.
        /// </summary>
        public T Area<T>(string name, float x = 0, float y = 0, Transform parent = null, float width = 2, float? height = null)
            where T : Component
        {
            T area = Add<T>(name ?? typeof(T).Name, x, y, parent);
            Collider(area, width, height ?? width);
            return area;
        }

        /// <summary>
        /// An item a finger can drag: a 1 x 1 collider, an SVGRenderer and a DPDrag2D.
        /// </summary>
        public T Item<T>(string name, float x, float y, Transform parent = null) where T : ItemDraggable
        {
            T item = Area<T>(name, x, y, parent, 1);
            item.gameObject.AddComponent<SVGRenderer>();
            item.gameObject.AddComponent<DPDrag2D>();
            return item;
        }

        /// <summary>
        /// A 1 x 1 tap area at (x, y) that calls the action on each tap, as a scene's button does.
        /// </summary>
        public DPTapChecker Button(float x, float y, Action action, string name = "Button")
        {
            DPTapChecker checker = Area<DPTapChecker>(name, x, y, null, 1);
            checker.OnTap += tap => action();
            return checker;
        }

        /// <summary>
        /// A new object at the parent's origin with an animator over blank frames (see the static one).
        /// </summary>
        public StreetSVGAnimator Animator(string name, int frames, Transform parent = null, string prefix = "")
        {
            Vector3 at = parent != null ? parent.position : Vector3.zero;
            return Animator(Add(name, at.x, at.y, parent), frames, prefix);
        }

        /// <summary>
        /// Gives the object an SVGRenderer and a StreetSVGAnimator over that many blank frames named
        /// prefix0, prefix1, ...
        /// </summary>
        public static StreetSVGAnimator Animator(GameObject on, int frames, string prefix = "")
        {
            on.AddComponent<SVGRenderer>();
            return Set(on.AddComponent<StreetSVGAnimator>(), "frames", Arts(frames, prefix));
        }

        /// <summary>
        /// Blank SVG assets (the art a renderer shows) with those names.
        /// </summary>
        public static SVGAsset[] Arts(params string[] names)
        {
            return Array.ConvertAll(names, n =>
            {
                SVGAsset art = ScriptableObject.CreateInstance<SVGAsset>();
                art.name = n;
                return art;
            });
        }

        /// <summary>
        /// That many blank SVG assets named prefix0, prefix1, ...
        /// </summary>
        public static SVGAsset[] Arts(int count, string prefix = "")
        {
            return Arts(Enumerable.Range(0, count).Select(i => prefix + i).ToArray());
        }

        /// <summary>
        /// Gives the object a legacy Animation with a blank clip of that length under each name, the
        /// first its default clip; it plays only when told.
        /// </summary>
        public static Animation Clips(GameObject on, float length, params string[] names)
        {
            Animation animation = on.AddComponent<Animation>();
            animation.playAutomatically = false;
            animation.clip = new AnimationClip(names[0], length);
            for (int i = 1; i < names.Length; i++)
            {
                animation.AddClip(new AnimationClip(names[i], length), names[i]);
            }
            return animation;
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

        /// <summary>
        /// Adds a box collider of that size and a T (a touch receiver, a tap checker) to the component's object.
        /// </summary>
        public static T Touch<T>(Component c, float width, float height) where T : Component
        {
            Collider(c, width, height);
            return c.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Sets the target's (serialized, private) fields as a loaded scene would: name, value, name, value, ...
        /// </summary>
        public static T Set<T>(T target, params object[] fieldsAndValues)
        {
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
            {
                EngineHost.SetField(target, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
            }
            return target;
        }

        /// <summary>
        /// The T of the active object of that name, or null.
        /// </summary>
        public static T Find<T>(string name) where T : Component
        {
            return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);
        }

        public static Vector3 V(float x, float y, float z = 0)
        {
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Asserts the point is within a hundredth of a unit of the one expected.
        /// </summary>
        public static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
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

        public static void Steps(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                EngineHost.Step(deltaTime);
            }
        }

        public void Tap(Vector3 world)
        {
            EngineHost.PressFinger(0, Screen(world));
            EngineHost.Step();
            EngineHost.LiftFinger(0);
            Steps(3);
        }

        /// <summary>
        /// Presses at fromWorld, moves to toWorld over the steps, lifts, and waits a second for the
        /// drop to settle.
        /// </summary>
        public void Drag(Vector3 fromWorld, Vector3 toWorld, int steps = 10)
        {
            Hold(fromWorld, toWorld, steps);
            EngineHost.LiftFinger(0);
            Wait(1f);
        }

        /// <summary>
        /// Presses at fromWorld and moves to toWorld over the steps, keeping the finger down.
        /// </summary>
        public void Hold(Vector3 fromWorld, Vector3 toWorld, int steps = 10, int finger = 0)
        {
            Press(fromWorld, finger);
            Move(fromWorld, toWorld, steps, finger);
        }

        /// <summary>
        /// Puts the finger down at world and runs that frame.
        /// </summary>
        public void Press(Vector3 world, int finger = 0)
        {
            EngineHost.PressFinger(finger, Screen(world));
            EngineHost.Step();
        }

        /// <summary>
        /// Moves the finger (already down) to world and runs that frame.
        /// </summary>
        public void Move(Vector3 world, int finger = 0)
        {
            EngineHost.MoveFinger(finger, Screen(world));
            EngineHost.Step();
        }

        /// <summary>
        /// Moves the finger (already down) from fromWorld to toWorld in even steps, a frame each.
        /// </summary>
        public void Move(Vector3 fromWorld, Vector3 toWorld, int steps, int finger = 0)
        {
            for (int i = 1; i <= steps; i++)
            {
                Move(Vector3.Lerp(fromWorld, toWorld, (float)i / steps), finger);
            }
        }

        /// <summary>
        /// Lifts the finger and runs the lift frame and the one after (a drag ends in either).
        /// </summary>
        public void Lift()
        {
            EngineHost.LiftFinger(0);
            Steps(2);
        }

        private Vector2 Screen(Vector3 world)
        {
            return Manager.CameraController.MainCamera.WorldToScreenPoint(world);
        }
    }
}
