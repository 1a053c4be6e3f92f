using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ActionAreaAttach : ActionArea
    {
        public event Action<ActionAreaAttach, ItemDraggable> OnItemAttached;
        public event Action<ActionAreaAttach, ItemDraggable> OnItemDetached;
        public event Action<ActionAreaAttach, ItemDraggable> OnItemInPosition;
        protected List<SaveableObject> possessedObjects;
        public List<SaveableObject> PossessedObjects { get { return null; } }
        protected Transform itemParent;
        protected bool sortAbsoluteInside;
        public bool IsAreaFull() { return false; }
        public void ForceTriggerAction(ItemDraggable item, Vector2 position) { }
        public void SortInArea(ItemDraggable item, Vector2 position) { }
        protected Vector2 GetItemTargetPosition(Vector2 position, Vector2? desiredPosition) { return default(Vector2); }
        protected Vector2 GetAnimalTargetPositionOffset(ItemDraggable item) { return default(Vector2); }
    }
}
