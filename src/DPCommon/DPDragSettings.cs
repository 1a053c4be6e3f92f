using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DPCommon
{
    // Name invented: only reached as DPDrag.Settings.
    public class DPDragSettings
    {
        public Camera raycastCamera;
        public DPRaycastReceiver[] raycastReceivers;
    }
}
