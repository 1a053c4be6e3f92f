// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
namespace UnityEngine
{
    /// <summary>
    /// The running player: always playing.
    /// </summary>
    public static class Application
    {
        public static bool isPlaying { get { return true; } }
    }
}
