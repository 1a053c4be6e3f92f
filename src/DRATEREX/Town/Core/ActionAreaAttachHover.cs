using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ActionAreaAttachHover : ActionArea
    {
        public event Action<ActionAreaAttach, ItemDraggable> OnItemIsHovering;
    }
}
