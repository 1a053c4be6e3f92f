using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DPCommon
{
    public class DPDrag : MonoBehaviour
    {
        public DPDragSettings Settings { get { return null; } }
    }
}
