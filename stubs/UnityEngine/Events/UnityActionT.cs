// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
