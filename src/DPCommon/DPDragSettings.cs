using System;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// How a DPDrag hears and follows the finger.
    /// </summary>
    [Serializable]
    public class DPDragSettings
    {
        /// <summary>
        /// Camera that maps the finger to the world while dragging; the main camera when not set.
        /// </summary>
        public Camera raycastCamera;

        /// <summary>
        /// Receivers whose touches start the drag; when empty, the receiver on the drag's own object.
        /// </summary>
        public DPRaycastReceiver[] raycastReceivers;

        /// <summary>
        /// When set, a DPDrag2D keeps its object's y and follows the finger in x only.
        /// </summary>
        public bool keepY;
    }
}
