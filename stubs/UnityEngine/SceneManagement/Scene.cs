// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The loaded scene: its name and its root objects (those not kept by DontDestroyOnLoad).
    /// </summary>
    public struct Scene
    {
        public string name { get; set; }

        /// <summary>The scene's root objects in hierarchy order.</summary>
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (Transform root in EngineHost.roots)
            {
                if (!root.gameObject.persistent)
                {
                    found.Add(root.gameObject);
                }
            }
            return found.ToArray();
        }
    }
}
