// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
namespace UnityEngine
{
    /// <summary>
    /// A rectangle collider: size (default 1 x 1) around the offset, moved, turned and scaled by the transform.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Bounds b = new Bounds(transform.TransformPoint(offset), Vector3.zero);
                for (int i = 0; i < 4; i++)
                {
                    Vector2 corner = offset + Vector2.Scale(size * 0.5f, new Vector2(i % 2 == 0 ? -1f : 1f, i < 2 ? -1f : 1f));
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 world = point;
            world.z = transform.position.z;
            Vector2 local = (Vector2)transform.InverseTransformPoint(world) - offset;
            return Mathf.Abs(local.x) <= size.x * 0.5f && Mathf.Abs(local.y) <= size.y * 0.5f;
        }
    }
}
