using System;
using System.Collections.Generic;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An item the player drags with its DPDrag2D: a drag takes it out of its area (and out of
    /// the area's hierarchy), hovering tells the area under it, and a release attaches it to the
    /// topmost area that takes it.
    /// </summary>
    public class ItemDraggable : SaveableObject
    {
        [SerializeField]
        protected int itemId;
        [SerializeField]
        protected ItemDraggableSize size = ItemDraggableSize.ItemSmall;
        [SerializeField]
        protected ItemDraggableDensity density;
        [SerializeField]
        protected bool isWrapped;

        private DPDrag2D drag;
        private bool isDragged;

        /// <summary>
        /// Raised when a drag starts, after the item has left its area.
        /// </summary>
        public event Action<ItemDraggable> OnItemDragStart;

        public int ItemId { get { return itemId; } }
        public ItemDraggableSize Size { get { return size; } }
        public ItemDraggableDensity Density { get { return density; } }
        public ItemEffectManager EffectManager { get { return GetComponent<ItemEffectManager>(); } }

        /// <summary>
        /// The area holding the item; null while it is free or dragged.
        /// </summary>
        public ActionArea CurrentArea { get; internal set; }

        public bool IsWrapped()
        {
            return isWrapped;
        }

        /// <summary>
        /// Listens to the item's DPDrag2D. Subclasses that declare Start override this one.
        /// </summary>
        protected virtual void Start()
        {
            drag = GetComponent<DPDrag2D>();
            if (drag != null)
            {
                drag.OnDragStart += HandleDragStart;
                drag.OnDragEnd += HandleDragEnd;
            }
        }

        /// <summary>
        /// While dragged, tells the topmost area under the item that accepts its hovering.
        /// Subclasses that declare Update override this one.
        /// </summary>
        protected virtual void Update()
        {
            if (!isDragged)
            {
                return;
            }
            foreach (ActionArea area in AreasAt(transform.position))
            {
                if (area.CanItemTriggerHooverArea(this))
                {
                    area.OnItemHovering(this);
                    return;
                }
            }
        }

        /// <summary>
        /// Attaches the item to the topmost area at desiredPosition (or under the item) that takes
        /// it, skipping areas of exactly the ignored types; an item no area takes stays free in
        /// the scene (NotifyOrphanItem).
        /// </summary>
        public bool TryToAttach(List<Type> ignoredAreaTypes = null, Vector2? desiredPosition = null, bool useTween = false)
        {
            foreach (ActionArea area in AreasAt(desiredPosition ?? (Vector2)transform.position))
            {
                if ((ignoredAreaTypes == null || !ignoredAreaTypes.Contains(area.GetType()))
                    && area.CanItemTriggerArea(this) && area.TriggerAction(this, useTween, desiredPosition))
                {
                    return true;
                }
            }
            LocalSceneManager.Instance.NotifyOrphanItem(this);
            return false;
        }

        private void HandleDragStart(DPDrag dragged)
        {
            isDragged = true;
            transform.SetParent(null);
            if (CurrentArea != null)
            {
                CurrentArea.InterruptAction(this);
            }
            if (OnItemDragStart != null)
            {
                OnItemDragStart(this);
            }
        }

        /// <summary>
        /// Released: the item is offered to the areas where it was dropped.
        /// </summary>
        private void HandleDragEnd(DPDrag dragged)
        {
            isDragged = false;
            TryToAttach(null, transform.position, true);
        }

        /// <summary>
        /// The enabled areas whose collider contains the point, topmost first as drawn
        /// (SortedRaycaster.RaycastForward); the item's own areas are left out.
        /// </summary>
        private List<ActionArea> AreasAt(Vector2 point)
        {
            List<ActionArea> areas;
            SortedRaycaster.RaycastForward(point, -1, out areas);
            areas.RemoveAll(area => !area.enabled || area.transform.IsChildOf(transform));
            return areas;
        }
    }
}
