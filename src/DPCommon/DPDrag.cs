using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Base of the drag behaviours: holds their settings.
    /// </summary>
    public class DPDrag : MonoBehaviour
    {
        [SerializeField]
        private DPDragSettings settings = new DPDragSettings();

        public DPDragSettings Settings { get { return settings; } }

        /// <summary>
        /// Has press hear the touches of Settings.raycastReceivers and of the receiver on its own object.
        /// Called from Start, not Awake: the receivers may be set after the component was added.
        /// </summary>
        protected void ListenToReceivers(Action<DPRaycastHit> press)
        {
            List<DPRaycastReceiver> receivers = new List<DPRaycastReceiver>(Settings.raycastReceivers ?? new DPRaycastReceiver[0]);
            receivers.Add(GetComponent<DPRaycastReceiver>());
            foreach (DPRaycastReceiver receiver in receivers.Where(r => r != null).Distinct())
            {
                receiver.OnTouch += press;
            }
        }

        /// <summary>
        /// Where the finger is in the world, through Settings.raycastCamera (the main camera when not set).
        /// </summary>
        protected Vector3 FingerPosition(DPTouch touch)
        {
            Camera camera = Settings.raycastCamera ? Settings.raycastCamera : Camera.main;
            return camera.ScreenToWorldPoint(touch.touchPosition);
        }
    }
}
