using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Base of the drag behaviours: holds their settings and the finger that pressed one of their receivers.
    /// </summary>
    public abstract class DPDrag : MonoBehaviour
    {
        [SerializeField]
        private DPDragSettings settings = new DPDragSettings();

        /// <summary>
        /// The finger held since it pressed a receiver; null when none.
        /// </summary>
        protected DPTouch touch;

        public DPDragSettings Settings { get { return settings; } }

        /// <summary>
        /// Has Press hear the touches of Settings.raycastReceivers and of the receiver on its own object.
        /// Called from Start, not Awake: the receivers may be set after the component was added.
        /// </summary>
        protected void ListenToReceivers()
        {
            List<DPRaycastReceiver> receivers = new List<DPRaycastReceiver>(Settings.raycastReceivers ?? new DPRaycastReceiver[0]);
            receivers.Add(GetComponent<DPRaycastReceiver>());
            foreach (DPRaycastReceiver receiver in receivers.Where(r => r != null).Distinct())
            {
                receiver.OnTouch += Press;
            }
        }

        /// <summary>
        /// Takes the finger that pressed, unless one is held already or the drag is disabled.
        /// </summary>
        private void Press(DPRaycastHit hit)
        {
            if (touch != null || !enabled)
            {
                return;
            }
            touch = hit.touch;
            OnPress();
        }

        /// <summary>
        /// What the drag notes when it takes a finger.
        /// </summary>
        protected abstract void OnPress();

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
