// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
// EngineHost is the stand-in's own: it does the host's part that Unity's player does (frame loop,
// touch screen, loading a scene, setting serialized fields). The example and the tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: the frame loop, builds and scene loading, the touch screen, and the
    /// world's bookkeeping (root objects in hierarchy order, objects waiting to wake or to be destroyed).
    /// </summary>
    public static class EngineHost
    {
        internal const double TimeEpsilon = 1e-5;

        internal static readonly List<Transform> roots = new List<Transform>();
        private static readonly List<Behaviour> sleeping = new List<Behaviour>();
        private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static int buildDepth;

        /// <summary>Game time in double precision (Time.time is its float).</summary>
        internal static double clock;

        internal static string activeSceneName = "";

        /// <summary>
        /// One frame: Time advances; Start for live behaviours not yet started; the touch screen's new state;
        /// Update, then LateUpdate, on live behaviours in hierarchy order; due Invokes; coroutines; due destroys.
        /// Exceptions from the game's methods are not caught: they leave the step.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            clock += deltaTime;
            Time.deltaTime = deltaTime;
            Time.time = (float)clock;
            Time.frameCount++;
            List<Behaviour> behaviours = AllBehaviours();
            foreach (Behaviour b in behaviours)
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    if (b.Send("Start") is System.Collections.IEnumerator routine && b is MonoBehaviour mb)
                    {
                        Coroutine.Start(mb, routine, "Start");
                    }
                }
            }
            Input.Update();
            foreach (Behaviour b in behaviours)
            {
                if (b.live && b.started)
                {
                    b.Send("Update");
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (b.live && b.started)
                {
                    b.Send("LateUpdate");
                }
            }
            Invocation.RunDue();
            Coroutine.RunDue();
            List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(e => e.Value <= clock + TimeEpsilon);
            destroyQueue.RemoveAll(e => e.Value <= clock + TimeEpsilon);
            foreach (KeyValuePair<Object, double> entry in due)
            {
                DestroyNow(entry.Key);
            }
        }

        /// <summary>
        /// Frame steps until the given time has passed.
        /// </summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            double end = clock + seconds - TimeEpsilon;
            while (clock < end)
            {
                Step(deltaTime);
            }
        }

        /// <summary>
        /// Destroys every object and scene builder and sets the clock, the touch screen and Random back.
        /// </summary>
        public static void Reset()
        {
            buildDepth = 0;
            foreach (Behaviour c in sleeping)
            {
                c.asleep = false;
            }
            sleeping.Clear();
            foreach (Transform root in roots.ToArray())
            {
                DestroyNow(root.gameObject);
            }
            roots.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            Invocation.Clear();
            Coroutine.Clear();
            activeSceneName = "";
            clock = 0;
            Time.deltaTime = 0f;
            Time.time = 0f;
            Time.frameCount = 0;
            Input.Clear();
            Random.InitState(0);
        }

        /// <summary>
        /// Sets a field as a loaded scene sets a [SerializeField] (private fields of base classes too).
        /// </summary>
        public static void SetField(object target, string fieldName, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(fieldName, flags);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, fieldName);
        }

        /// <summary>
        /// Starts building a scene in code: components added until EndBuild wake (Awake, OnEnable)
        /// only then, after the builder has set their fields, as Unity wakes a loaded scene.
        /// </summary>
        public static void BeginBuild()
        {
            buildDepth++;
        }

        /// <summary>
        /// Ends the build: wakes what was added during it.
        /// </summary>
        public static void EndBuild()
        {
            if (--buildDepth > 0)
            {
                return;
            }
            buildDepth = 0;
            Behaviour[] woken = sleeping.ToArray();
            sleeping.Clear();
            foreach (Behaviour c in woken)
            {
                c.asleep = false;
            }
            foreach (Behaviour c in woken)
            {
                c.Refresh();
            }
        }

        /// <summary>
        /// Registers the code that builds a scene; SceneManagement.SceneManager.LoadScene runs it.
        /// </summary>
        public static void RegisterScene(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        public static void PressFinger(int fingerId, Vector2 screenPosition)
        {
            Input.Press(fingerId, screenPosition);
        }

        public static void MoveFinger(int fingerId, Vector2 screenPosition)
        {
            Input.Move(fingerId, screenPosition);
        }

        public static void LiftFinger(int fingerId)
        {
            Input.Lift(fingerId);
        }

        /// <summary>Destroys the current scene's root objects and builds the registered scene in its place.</summary>
        internal static void LoadScene(string sceneName)
        {
            foreach (Transform root in roots.ToArray())
            {
                if (!root.gameObject.persistent)
                {
                    DestroyNow(root.gameObject);
                }
            }
            activeSceneName = sceneName;
            BeginBuild();
            scenes[sceneName]();
            EndBuild();
        }

        /// <summary>Wakes a newly added component, or keeps it asleep until EndBuild during a build.</summary>
        internal static void Wake(Component component)
        {
            if (buildDepth > 0 && component is Behaviour b)
            {
                b.asleep = true;
                sleeping.Add(b);
            }
            else
            {
                component.Refresh();
            }
        }

        /// <summary>Brings every component under the object in line with its active state.</summary>
        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                c.Refresh();
            }
            foreach (Transform child in go.transform)
            {
                RefreshTree(child.gameObject);
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, clock + delay));
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy of its behaviours, then it leaves the tree.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyComponent(c);
                }
                go.destroyed = true;
                go.transform.Detach();
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is Behaviour b)
            {
                b.asleep = true;
                if (b.live)
                {
                    b.live = false;
                    b.Send("OnDisable");
                }
                Coroutine.StopAll(b);
                if (b.awoken)
                {
                    b.Send("OnDestroy");
                }
            }
            c.destroyed = true;
        }

        /// <summary>Every live object in hierarchy order (roots in order, each before its children).</summary>
        internal static List<GameObject> AllGameObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (Transform root in roots.ToArray())
            {
                Collect(root, all);
            }
            return all;
        }

        private static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (Transform child in t)
            {
                Collect(child, all);
            }
        }

        private static List<Behaviour> AllBehaviours()
        {
            List<Behaviour> all = new List<Behaviour>();
            foreach (GameObject go in AllGameObjects())
            {
                go.CollectComponents(all, false);
            }
            // Stable: behaviours of the same execution order keep hierarchy order.
            return all.OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToList();
        }
    }
}
