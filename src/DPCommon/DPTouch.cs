using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DPCommon
{
    public class DPTouch
    {
        public int fingerId;
        public Vector2 touchPosition;
    }
}
