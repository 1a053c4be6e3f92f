using System;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Raises OnTap when a finger presses its object's collider (heard through the object's
    /// DPRaycastReceiver) and lifts over it within MaxTapTime, having moved at most MaxTapDistance pixels.
    /// </summary>
    [RequireComponent(typeof(DPRaycastReceiver))]
    public class DPTapChecker : MonoBehaviour
    {
        private const float MaxTapTime = 0.5f;
        private const float MaxTapDistance = 10f;

        private DPTouch touch;
        private float pressTime;
        private Vector2 pressPosition;

        public event Action<TapInfo> OnTap;

        private void Awake()
        {
            DPRaycastReceiver receiver = GetComponent<DPRaycastReceiver>();
            receiver.OnTouch += Press;
            receiver.OnTouchAndRelease += Release;
        }

        private void Press(DPRaycastHit hit)
        {
            touch = hit.touch;
            pressTime = Time.time;
            pressPosition = touch.touchPosition;
        }

        private void Release(DPRaycastHit hit)
        {
            if (hit.touch == touch && Time.time - pressTime <= MaxTapTime
                && Vector2.Distance(touch.touchPosition, pressPosition) <= MaxTapDistance)
            {
                touch = null;
                OnTap?.Invoke(new TapInfo(hit.touch.fingerId));
            }
        }
    }
}
