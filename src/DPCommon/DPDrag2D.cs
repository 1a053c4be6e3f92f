using System;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Moves its object in x and y with a finger that pressed one of its receivers (Settings.raycastReceivers
    /// and the one on its own object) and then moved more than StartDistance pixels: OnDragStart, then the
    /// object follows (keeping the grab offset and its z, and its y when Settings.keepY) with OnDragging each
    /// frame, and OnDragEnd when the finger lifts or ForceStopDragging is called.
    /// </summary>
    [RequireComponent(typeof(DPRaycastReceiver))]
    public class DPDrag2D : DPDrag
    {
        private const float StartDistance = 10f;

        private Vector2 pressPosition;
        private Vector3 grabOffset;
        private bool dragging;

        public event Action<DPDrag> OnDragStart;
        public event Action<DPDrag> OnDragging;
        public event Action<DPDrag> OnDragEnd;

        /// <summary>
        /// Lets go of the finger; raises OnDragEnd if a drag was under way.
        /// </summary>
        public void ForceStopDragging()
        {
            touch = null;
            if (dragging)
            {
                dragging = false;
                OnDragEnd?.Invoke(this);
            }
        }

        private void Start()
        {
            ListenToReceivers();
        }

        protected override void OnPress()
        {
            pressPosition = touch.touchPosition;
            grabOffset = transform.position - FingerPosition(touch);
        }

        private void Update()
        {
            if (touch == null)
            {
                return;
            }
            if (DPInput.GetTouch(touch.fingerId) != touch)
            {
                ForceStopDragging();
                return;
            }
            if (!dragging)
            {
                if (Vector2.Distance(touch.touchPosition, pressPosition) <= StartDistance)
                {
                    return;
                }
                dragging = true;
                OnDragStart?.Invoke(this);
                if (!dragging)
                {
                    return;
                }
            }
            Vector3 target = FingerPosition(touch) + grabOffset;
            transform.position = new Vector3(target.x, Settings.keepY ? transform.position.y : target.y, transform.position.z);
            OnDragging?.Invoke(this);
        }
    }
}
