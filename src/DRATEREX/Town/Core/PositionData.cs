using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A remembered world position of a transform.
    /// </summary>
    public struct PositionData
    {
        public Vector3 position;

        public PositionData(Transform transform)
        {
            position = transform.position;
        }
    }
}
