using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Copies of a vector with one coordinate changed.
    /// </summary>
    public static class Vector3Extensions
    {
        public static Vector3 CopyChangeY(this Vector3 v, float y)
        {
            return new Vector3(v.x, y, v.z);
        }

        public static Vector3 CopyChangeZ(this Vector3 v, float z)
        {
            return new Vector3(v.x, v.y, z);
        }
    }
}
