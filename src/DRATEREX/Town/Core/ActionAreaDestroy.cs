using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    // Must share a base with ActionAreaAttachSlot (StartPositionItemSequence / slotAttachPoint are used on both).
    public class ActionAreaDestroy : ActionAreaAttachSlot
    {
        protected Dictionary<ItemDraggable, DG.Tweening.Sequence> itemDraggableSequences;
        protected virtual bool ContainsNonDestroyables(ItemDraggable parent) { return false; }
        protected void RecordDestroyingObject(ItemDraggable item) { }
    }
}
