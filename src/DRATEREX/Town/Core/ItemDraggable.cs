using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ItemDraggable : SaveableObject
    {
        public event Action<ItemDraggable> OnItemDragStart;
        public int ItemId { get { return 0; } }
        public ItemDraggableSize Size { get { return default(ItemDraggableSize); } }
        public ItemDraggableDensity Density { get { return default(ItemDraggableDensity); } }
        public ItemEffectManager EffectManager { get { return null; } }
        public bool IsWrapped() { return false; }
        public bool TryToAttach(List<Type> ignoredAreaTypes = null, Vector2? desiredPosition = null, bool useTween = false) { return false; }
    }
}
