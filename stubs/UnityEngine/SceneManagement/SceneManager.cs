// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads the scenes the host registered (EngineHost.RegisterScene) by name.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>Destroys the current scene's root objects (not DontDestroyOnLoad ones) and builds the named scene.</summary>
        public static void LoadScene(string sceneName)
        {
            EngineHost.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineHost.activeSceneName };
        }

        /// <summary>Moves a root object (kept by DontDestroyOnLoad) into the given, active scene.</summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            go.SetPersistent(false);
        }
    }
}
