using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ActionAreaForTreatment : ActionAreaAttachSlot
    {
        public bool IsSlot { get { return false; } }
        public Transform AttachPoint { get { return null; } }
        public ItemDraggable Parent { get { return null; } }
    }
}
