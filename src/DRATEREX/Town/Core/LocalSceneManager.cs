using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The manager of one scene. On the scene's first frame it initializes every IInitializeable
    /// in hierarchy order, has TownLoader apply the scene's saved data and bring in the items that
    /// travelled here, then raises OnSceneInitialized. It holds the scene's sound player and camera,
    /// and the keys by which the town saves its objects.
    /// </summary>
    public class LocalSceneManager : MonoBehaviour
    {
        /// <summary>
        /// The scene's camera; Camera.main when not set.
        /// </summary>
        [SerializeField]
        private Camera mainCamera;

        /// <summary>
        /// The town's loading animations, shown while TownLoader leaves this scene.
        /// </summary>
        [SerializeField]
        private TownLoaderAnimation loaderAnimation;

        private static LocalSceneManager instance;

        /// <summary>
        /// Key of each saveable object and area of the scene: its hierarchy path when the scene started,
        /// or, for one it did not start with, its path under a "+" root given when the scene is saved.
        /// </summary>
        private readonly Dictionary<Component, string> keys = new Dictionary<Component, string>();

        /// <summary>
        /// Keyed objects and areas the scene did not start with (arrived or made during play), and the
        /// items used up, which the scene no longer keeps.
        /// </summary>
        private readonly HashSet<Component> added = new HashSet<Component>();
        private readonly HashSet<Component> usedUp = new HashSet<Component>();
        private static int addedCount;

        private CameraController cameraController;

        public static LocalSceneManager Instance
        {
            get
            {
                if (!instance)
                {
                    LocalSceneManager found = FindObjectOfType<LocalSceneManager>();
                    if (found)
                    {
                        instance = found;
                    }
                }
                return instance;
            }
        }

        public event Action OnSceneInitialized;

        /// <summary>
        /// Raised when the scene is about to be saved (left).
        /// </summary>
        public event Action OnScenePreparingSave;

        public SoundPlayer SoundPlayer { get; } = new SoundPlayer();

        public CameraController CameraController
        {
            get
            {
                if (cameraController == null)
                {
                    cameraController = new CameraController(mainCamera);
                }
                return cameraController;
            }
        }

        internal TownLoaderAnimation LoaderAnimation { get { return loaderAnimation; } }

        /// <summary>
        /// True once the scene has started (its objects have their keys).
        /// </summary>
        internal bool Started { get; private set; }

        /// <summary>
        /// An item no area holds any more. keepInScene true: it stays in the scene as a free item,
        /// moved to the scene root where it is, and is saved with the scene. False: the item is being
        /// used up (eaten, recycled): it is left where it is for its caller and no longer saved, so it
        /// does not come back when the scene is entered again.
        /// </summary>
        public void NotifyOrphanItem(ItemDraggable item, bool keepInScene = true)
        {
            if (keepInScene)
            {
                item.transform.SetParent(null, true);
            }
            else
            {
                keys.Remove(item);
                usedUp.Add(item);
            }
        }

        /// <summary>
        /// The scene's object of that key, or null.
        /// </summary>
        internal Component Find(string key)
        {
            foreach (KeyValuePair<Component, string> pair in keys)
            {
                if (pair.Value == key && pair.Key)
                {
                    return pair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// The key of a saveable object or area of the scene; null for one not keyed.
        /// </summary>
        internal string KeyOf(Component component)
        {
            string key;
            return component && keys.TryGetValue(component, out key) ? key : null;
        }

        /// <summary>
        /// The saveable objects of the scene with their keys (those still there).
        /// </summary>
        internal List<KeyValuePair<SaveableObject, string>> SaveableObjects()
        {
            List<KeyValuePair<SaveableObject, string>> found = new List<KeyValuePair<SaveableObject, string>>();
            foreach (KeyValuePair<Component, string> pair in keys)
            {
                SaveableObject saveable = pair.Key as SaveableObject;
                if (saveable)
                {
                    found.Add(new KeyValuePair<SaveableObject, string>(saveable, pair.Value));
                }
            }
            return found;
        }

        /// <summary>
        /// Keys the saveable objects the scene did not start with (arrived, made during play), each
        /// with all under it, anew; returns the topmost of them with their key paths.
        /// </summary>
        internal Dictionary<Transform, string> KeyAddedObjects()
        {
            Dictionary<Transform, string> roots = new Dictionary<Transform, string>();
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                FindAdded(root.transform, roots);
            }
            return roots;
        }

        /// <summary>
        /// Gives an object the town kept while the scene was away, and all under it, its keys again.
        /// </summary>
        internal void AddKeptObject(Transform root, string path)
        {
            AddKeys(root, path, true);
        }

        internal void PrepareSave()
        {
            if (OnScenePreparingSave != null)
            {
                OnScenePreparingSave();
            }
        }

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            List<IInitializeable> initializeables = new List<IInitializeable>();
            Dictionary<string, int> rootNames = new Dictionary<string, int>();
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                AddKeys(root.transform, NextKey(rootNames, root.name), false);
                initializeables.AddRange(root.GetComponentsInChildren<IInitializeable>(true));
            }
            Started = true;
            foreach (IInitializeable initializeable in initializeables)
            {
                initializeable.Initialize();
            }
            TownLoader.EnterScene(this);
            if (OnSceneInitialized != null)
            {
                OnSceneInitialized();
            }
        }

        /// <summary>
        /// Keys the saveable objects and areas under t by hierarchy path (a name with its count among
        /// same-named siblings, so objects added later do not shift it); isAdded marks them as objects
        /// the scene did not start with. Used-up items are left out.
        /// </summary>
        private void AddKeys(Transform t, string path, bool isAdded)
        {
            foreach (Component c in t.GetComponents<Component>())
            {
                if ((c is SaveableObject || c is ActionArea) && !usedUp.Contains(c))
                {
                    keys[c] = path + ":" + c.GetType().Name;
                    if (isAdded)
                    {
                        added.Add(c);
                    }
                }
            }
            Dictionary<string, int> names = new Dictionary<string, int>();
            foreach (Transform child in t)
            {
                AddKeys(child, path + "/" + NextKey(names, child.name), isAdded);
            }
        }

        /// <summary>
        /// Finds, from t down, the topmost saveable objects that are new or added, and keys each anew.
        /// </summary>
        private void FindAdded(Transform t, Dictionary<Transform, string> roots)
        {
            SaveableObject saveable = t.GetComponent<SaveableObject>();
            if (saveable != null && !usedUp.Contains(saveable) && (!keys.ContainsKey(saveable) || added.Contains(saveable)))
            {
                roots[t] = "+" + addedCount++;
                AddKeys(t, roots[t], true);
                return;
            }
            foreach (Transform child in t)
            {
                FindAdded(child, roots);
            }
        }

        private static string NextKey(Dictionary<string, int> names, string name)
        {
            int count;
            names.TryGetValue(name, out count);
            names[name] = count + 1;
            return name + "#" + count;
        }
    }
}
