using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ActionAreaAttachSlot : ActionAreaAttach
    {
        protected Transform slotAttachPoint;
        public bool IsSlotTaken() { return false; }
        protected virtual void StartPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition) { }
        protected void StartLocalPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition) { }
    }
}
