// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Point queries over the enabled 2D colliders of active objects.
    /// </summary>
    public static class Physics2D
    {
        /// <summary>Every collider containing the point, by increasing z (hierarchy order among equal z).</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (GameObject go in EngineHost.AllGameObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Collider2D c in go.GetComponents<Collider2D>())
                    {
                        if (c.enabled && c.OverlapPoint(point))
                        {
                            hits.Add(c);
                        }
                    }
                }
            }
            return hits.OrderBy(c => c.transform.position.z).ToArray();
        }
    }
}
