using System.Collections.Generic;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The town's scene switching and its memory for the run. Leaving a scene saves the data of its
    /// saveable objects (keyed per scene and object); entering it again gives each object its own
    /// data back; the items it did not start with are kept, hidden, until it is entered again. Items
    /// can travel along: they are kept through the load and set down in the new scene. While it
    /// switches, it shows a loading animation of the left scene's TownLoaderAnimation.
    /// </summary>
    public static class TownLoader
    {
        private static readonly Dictionary<string, Dictionary<string, SaveData>> savedScenes = new Dictionary<string, Dictionary<string, SaveData>>();
        private static readonly Dictionary<string, Dictionary<Transform, string>> keptObjects = new Dictionary<string, Dictionary<Transform, string>>();
        private static readonly List<ItemDraggable> travellers = new List<ItemDraggable>();

        /// <summary>
        /// Lives as long as the run: when the host destroys everything, the memory is forgotten.
        /// </summary>
        private static GameObject runMarker;
        private static GameObject loaderView;
        private static string leftScene;
        private static bool switching;
        private static bool loading;

        /// <summary>
        /// True while saved data is being applied to a scene being entered.
        /// </summary>
        public static bool IsLoading()
        {
            return loading;
        }

        /// <summary>
        /// Saves the active scene and loads sceneName, taking the items along. Ignored while a switch
        /// is under way (until the new scene has started).
        /// </summary>
        public static void SwitchScene(string sceneName, IEnumerable<ItemDraggable> items)
        {
            LocalSceneManager manager = LocalSceneManager.Instance;
            if (switching || !manager.Started)
            {
                return;
            }
            switching = true;
            CheckRun();
            manager.PrepareSave();
            foreach (ItemDraggable item in items)
            {
                if (item.CurrentArea != null)
                {
                    item.CurrentArea.InterruptAction(item);
                }
                item.transform.SetParent(null, true);
                Object.DontDestroyOnLoad(item.gameObject);
                travellers.Add(item);
            }
            leftScene = SceneManager.GetActiveScene().name;
            Dictionary<Transform, string> added = manager.KeyAddedObjects();
            savedScenes[leftScene] = Save(manager);
            foreach (Transform root in added.Keys)
            {
                root.SetParent(null, true);
                Object.DontDestroyOnLoad(root.gameObject);
                root.gameObject.SetActive(false);
            }
            keptObjects[leftScene] = added;
            ShowLoader(manager.LoaderAnimation);
            SceneManager.LoadScene(sceneName);
        }

        /// <summary>
        /// Called by the scene's LocalSceneManager after the scene's Initialize calls: brings back the
        /// objects kept for the scene, applies the scene's saved data (an object the saved scene no
        /// longer had is removed), then sets down the items that travelled here.
        /// </summary>
        internal static void EnterScene(LocalSceneManager manager)
        {
            CheckRun();
            string sceneName = SceneManager.GetActiveScene().name;
            Dictionary<Transform, string> kept;
            if (keptObjects.TryGetValue(sceneName, out kept))
            {
                foreach (KeyValuePair<Transform, string> root in kept)
                {
                    SceneManager.MoveGameObjectToScene(root.Key.gameObject, SceneManager.GetActiveScene());
                    manager.AddKeptObject(root.Key, root.Value);
                }
                keptObjects.Remove(sceneName);
            }
            Dictionary<string, SaveData> saved;
            if (savedScenes.TryGetValue(sceneName, out saved))
            {
                loading = true;
                foreach (KeyValuePair<SaveableObject, string> pair in manager.SaveableObjects())
                {
                    SaveData data;
                    if (saved.TryGetValue(pair.Value, out data))
                    {
                        pair.Key.ApplySaveData(data);
                    }
                    else
                    {
                        Remove(pair.Key);
                    }
                }
                loading = false;
            }
            PlaceTravellers(manager);
            switching = false;
            if (loaderView)
            {
                Animation animation = loaderView.GetComponent<Animation>();
                Object.Destroy(loaderView, animation.clip ? animation.clip.length : 0f);
                loaderView = null;
            }
        }

        private static Dictionary<string, SaveData> Save(LocalSceneManager manager)
        {
            Dictionary<string, SaveData> data = new Dictionary<string, SaveData>();
            foreach (KeyValuePair<SaveableObject, string> pair in manager.SaveableObjects())
            {
                if (!travellers.Exists(t => pair.Key.transform.IsChildOf(t.transform)))
                {
                    data[pair.Value] = pair.Key.GetSaveData();
                }
            }
            return data;
        }

        private static void Remove(SaveableObject saveable)
        {
            ItemDraggable item = saveable as ItemDraggable;
            if (item != null && item.CurrentArea != null)
            {
                item.CurrentArea.InterruptAction(item);
            }
            Object.Destroy(saveable.gameObject);
        }

        /// <summary>
        /// Moves the travelling items into the scene as free, usable items, set down at the door or
        /// portal leading back to the scene they came from (where they are when there is none).
        /// </summary>
        private static void PlaceTravellers(LocalSceneManager manager)
        {
            Transform entrance = null;
            foreach (SceneDoorBase door in Object.FindObjectsOfType<SceneDoorBase>())
            {
                if (door.TargetScene == leftScene)
                {
                    entrance = door.transform;
                }
            }
            foreach (ScenePortal portal in Object.FindObjectsOfType<ScenePortal>())
            {
                if (portal.TargetScene == leftScene)
                {
                    entrance = portal.transform;
                }
            }
            foreach (ItemDraggable item in travellers)
            {
                SceneManager.MoveGameObjectToScene(item.gameObject, SceneManager.GetActiveScene());
                if (entrance != null)
                {
                    item.transform.position = new Vector3(entrance.position.x, entrance.position.y, item.transform.position.z);
                }
                item.ToggleObject(ObjectState.Active, true);
                manager.NotifyOrphanItem(item);
            }
            travellers.Clear();
        }

        /// <summary>
        /// Shows the loading animation through the switch: its main and second frames on two
        /// renderers, moved by its clip.
        /// </summary>
        private static void ShowLoader(TownLoaderAnimation animations)
        {
            LoaderAnimationData data = animations ? animations.GetAnimation() : null;
            if (data == null)
            {
                return;
            }
            loaderView = new GameObject("TownLoaderAnimation");
            Object.DontDestroyOnLoad(loaderView);
            AddFrame("Main", data.MainAnimation);
            AddFrame("Second", data.SecondryAnimation);
            Animation animation = loaderView.AddComponent<Animation>();
            animation.clip = data.Clip;
            animation.Play();
        }

        private static void AddFrame(string name, SVGAsset[] frames)
        {
            GameObject frame = new GameObject(name);
            frame.transform.SetParent(loaderView.transform, false);
            frame.AddComponent<SVGRenderer>().vectorGraphics = frames != null && frames.Length > 0 ? frames[0] : null;
        }

        /// <summary>
        /// Forgets the saved scenes when a new run has begun (the host destroyed everything).
        /// </summary>
        private static void CheckRun()
        {
            if (runMarker)
            {
                return;
            }
            savedScenes.Clear();
            keptObjects.Clear();
            travellers.Clear();
            switching = false;
            runMarker = new GameObject("TownLoader");
            Object.DontDestroyOnLoad(runMarker);
        }
    }
}
