using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Hears the fingers that press its object's collider when this object is the topmost one with a
    /// receiver there: OnTouch on the press, OnTouching each following frame while the finger stays
    /// down, OnTouchAndRelease when it lifts over the collider.
    /// </summary>
    public class DPRaycastReceiver : MonoBehaviour
    {
        private readonly List<DPTouch> held = new List<DPTouch>();

        public event Action<DPRaycastHit> OnTouch;
        public event Action<DPRaycastHit> OnTouching;
        public event Action<DPRaycastHit> OnTouchAndRelease;

        /// <summary>
        /// Takes the hit's finger as this receiver's own, as if it had pressed the collider, and raises OnTouch.
        /// </summary>
        public void OnReceiverTouch(DPRaycastHit hit)
        {
            if (!held.Contains(hit.touch))
            {
                held.Add(hit.touch);
            }
            OnTouch?.Invoke(hit);
        }

        private void Update()
        {
            // Reads the frame's touches if DPInput has not yet: new presses reach receivers whatever the update order.
            DPInput.Instance.ReadTouches();
            for (int i = held.Count - 1; i >= 0; i--)
            {
                DPTouch touch = held[i];
                DPRaycastHit hit = new DPRaycastHit { touch = touch, worldPosition = DPInput.ScreenToWorld(touch.touchPosition) };
                if (DPInput.GetTouch(touch.fingerId) == touch)
                {
                    if (touch.pressFrame != Time.frameCount)
                    {
                        OnTouching?.Invoke(hit);
                    }
                    continue;
                }
                held.RemoveAt(i);
                List<DPRaycastReceiver> under;
                if (SortedRaycaster.RaycastForwardUnsorted(hit.worldPosition, -1, out under) && under.Contains(this))
                {
                    OnTouchAndRelease?.Invoke(hit);
                }
            }
        }
    }
}
