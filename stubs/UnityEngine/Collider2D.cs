// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
namespace UnityEngine
{
    /// <summary>
    /// A 2D collider: a shape (in a subclass) placed by its offset and the transform; Physics2D finds it.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>World-space box around the shape.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); }
        }

        /// <summary>Whether the world point lies in the shape (enabled or not).</summary>
        public virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }
}
