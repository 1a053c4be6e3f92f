using DPCommon;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The head at the end of a rope: touched, it follows that finger until the finger lifts.
    /// OnTouch and OnRelease are wired in the scene (a receiver's OnTouch, DPInput.OnTouchUp).
    /// </summary>
    public class FirstAidCenterRopeHead : ObjectInitializer
    {
        /// <summary>
        /// Where the head is headed: under the finger while it is held.
        /// </summary>
        protected Vector3 targetPosition;

        private int fingerId = -1;
        private Vector3 grabOffset;

        public virtual void OnTouch(DPRaycastHit hit)
        {
            fingerId = hit.touch.fingerId;
            grabOffset = transform.position - hit.worldPosition;
        }

        public virtual void OnRelease(DPTouch touch)
        {
            if (touch.fingerId == fingerId)
            {
                fingerId = -1;
            }
        }

        private void Update()
        {
            if (fingerId < 0)
            {
                return;
            }
            DPTouch touch = DPInput.GetTouch(fingerId);
            if (touch == null)
            {
                fingerId = -1;
                return;
            }
            Vector3 point = Camera.main.ScreenToWorldPoint(touch.touchPosition) + grabOffset;
            targetPosition = new Vector3(point.x, point.y, transform.position.z);
            transform.position = targetPosition;
        }
    }
}
