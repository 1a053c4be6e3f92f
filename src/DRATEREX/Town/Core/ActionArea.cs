using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ActionArea : ObjectInitializer
    {
        protected virtual void OnDestroy() { }
        public virtual bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false) { return false; }
        public virtual bool CanItemTriggerHooverArea(ItemDraggable item) { return false; }
        public virtual void OnItemHovering(ItemDraggable itemDraggable) { }
        protected virtual void OnActionInterrupted(ItemDraggable item) { }
        protected virtual void OnActionTriggered(ItemDraggable item) { }
        protected virtual void OnItemPositioned(ItemDraggable item) { }
        public virtual bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null) { return false; }
        protected virtual void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null) { }
        public virtual void ToggleArea(ObjectState state, bool withChildren = true) { }
        public void InterruptAction(ItemDraggable item) { }
    }
}
