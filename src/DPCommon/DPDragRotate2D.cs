using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Turns its object about its own position with a finger that pressed one of its receivers
    /// (Settings.raycastReceivers and the one on its own object, if any): while the finger is down, the
    /// object's z turns by the change in the finger's angle about the object's position, across 0/360.
    /// It updates before the behaviours that read its angle, so they see this frame's turn.
    /// </summary>
    [DefaultExecutionOrder(-100)]
    public class DPDragRotate2D : DPDrag
    {
        private float? lastFingerAngle;

        private void Start()
        {
            ListenToReceivers();
        }

        protected override void OnPress()
        {
            lastFingerAngle = FingerAngle();
        }

        private void Update()
        {
            if (touch == null)
            {
                return;
            }
            if (DPInput.GetTouch(touch.fingerId) != touch)
            {
                touch = null;
                return;
            }
            float? angle = FingerAngle();
            if (angle.HasValue && lastFingerAngle.HasValue)
            {
                transform.Rotate(0, 0, Mathf.DeltaAngle(lastFingerAngle.Value, angle.Value));
            }
            lastFingerAngle = angle ?? lastFingerAngle;
        }

        /// <summary>
        /// The finger's angle in degrees about the object's position; null while the finger is on that
        /// position, where it has none.
        /// </summary>
        private float? FingerAngle()
        {
            Vector3 offset = FingerPosition(touch) - transform.position;
            if (offset.x * offset.x + offset.y * offset.y < 0.0001f)
            {
                return null;
            }
            return Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
        }
    }
}
