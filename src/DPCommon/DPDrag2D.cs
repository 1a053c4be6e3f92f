using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DPCommon
{
    public class DPDrag2D : DPDrag
    {
        public event Action<DPDrag> OnDragStart;
        public event Action<DPDrag> OnDragging;
        public event Action<DPDrag> OnDragEnd;
        public void ForceStopDragging() { }
    }
}
