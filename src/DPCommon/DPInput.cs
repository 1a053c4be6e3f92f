using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DPCommon
{
    public class DPInput : MonoBehaviour
    {
        public static DPInput Instance { get { return null; } }
        public event Action<DPTouch> OnTouchUp;
        public static DPTouch GetTouch(int fingerId) { return null; }
    }
}
