using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Timing of item moves.
    /// </summary>
    public static class ItemTweener
    {
        private const float Speed = 10f;
        private const float MinTime = 0.15f;
        private const float MaxTime = 1f;

        /// <summary>
        /// Seconds for an item to travel from one point to another: the distance at 10 units a
        /// second, between 0.15 and 1 second.
        /// </summary>
        public static float GetMoveTime(Vector3 from, Vector3 to)
        {
            return Mathf.Clamp(Vector3.Distance(from, to) / Speed, MinTime, MaxTime);
        }
    }
}
