using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ActionAreaAnimalHandSlot : ActionAreaAttachSlot
    {
        public ItemDraggableSize AcceptedItemSizes { set { } }
        public void RedirectCurrentItem(ItemDraggable item) { }
    }
}
