using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DPCommon
{
    public class DPRaycastHit
    {
        public DPTouch touch;
        public Vector3 worldPosition;
    }
}
