using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DPCommon
{
    public class DPRaycastReceiver : MonoBehaviour
    {
        public event Action<DPRaycastHit> OnTouch;
        public event Action<DPRaycastHit> OnTouching;
        public event Action<DPRaycastHit> OnTouchAndRelease;
        public void OnReceiverTouch(DPRaycastHit hit) { }
    }
}
