// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
namespace UnityEngine
{
    /// <summary>
    /// Something attached to a GameObject; its lookups go through its GameObject. Its name is the GameObject's.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        internal override string GetName() { return gameObject.name; }

        internal override void SetName(string value) { gameObject.name = value; }

        /// <summary>Brings the component's wake/enable state in line with its object (messages for behaviours).</summary>
        internal virtual void Refresh() { }

        /// <summary>Called on a fresh clone after Instantiate copied the fields.</summary>
        internal virtual void AfterClone() { }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>(bool includeInactive = false) { return gameObject.GetComponentInParent<T>(includeInactive); }
    }
}
