using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class SaveableObjectStatic : SaveableObject
    {
        protected List<ActionArea> ownedAreas;
        protected virtual void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item) { }
        protected virtual void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item) { }
        protected virtual void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item) { }
        protected virtual void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item) { }
    }
}
