using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// A touch as a receiver hears it: the finger and the world point under it (z = 0).
    /// </summary>
    public class DPRaycastHit
    {
        public DPTouch touch;
        public Vector3 worldPosition;
    }
}
