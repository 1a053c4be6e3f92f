using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A place an item can be dropped on (found through the Collider2D on the area's own object).
    /// It decides whether it takes the item and what happens to it; subclasses hold, sort or destroy it.
    /// </summary>
    public class ActionArea : ObjectInitializer
    {
        /// <summary>
        /// Sizes the area takes; none set means every size.
        /// </summary>
        [SerializeField]
        protected ItemDraggableSize acceptedSizes;

        /// <summary>
        /// Set by ToggleArea: only an Active area takes or hears items.
        /// </summary>
        protected ObjectState areaState = ObjectState.Active;

        protected virtual void OnDestroy()
        {
        }

        public virtual bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return (ignoreActiveStatus || areaState == ObjectState.Active) && AcceptsSize(item);
        }

        public virtual bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return areaState == ObjectState.Active && AcceptsSize(item);
        }

        /// <summary>
        /// Called every frame a dragged item it accepts is over the area.
        /// </summary>
        public virtual void OnItemHovering(ItemDraggable itemDraggable)
        {
        }

        /// <summary>
        /// The item has left the area (dragged away or released by InterruptAction).
        /// </summary>
        protected virtual void OnActionInterrupted(ItemDraggable item)
        {
        }

        /// <summary>
        /// The area has taken the item, before it is positioned.
        /// </summary>
        protected virtual void OnActionTriggered(ItemDraggable item)
        {
        }

        /// <summary>
        /// The item has reached its spot in the area.
        /// </summary>
        protected virtual void OnItemPositioned(ItemDraggable item)
        {
        }

        /// <summary>
        /// Takes the item, first releasing it from the area that holds it, then positions it.
        /// Callers check CanItemTriggerArea first.
        /// </summary>
        public virtual bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            if (item.CurrentArea != null)
            {
                item.CurrentArea.InterruptAction(item);
            }
            item.CurrentArea = this;
            OnActionTriggered(item);
            PositionItem(item, useTween, desiredPosition);
            return true;
        }

        /// <summary>
        /// A plain area leaves the item where it is, so it is positioned at once.
        /// </summary>
        protected virtual void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            OnItemPositioned(itemDraggable);
        }

        /// <summary>
        /// Active: takes items; InActive and InActiveAndShowing: shown, takes nothing;
        /// InActiveAndHiding: takes nothing and, with children, hides what it holds.
        /// </summary>
        public virtual void ToggleArea(ObjectState state, bool withChildren = true)
        {
            areaState = state;
        }

        /// <summary>
        /// Releases the item if this area holds it; does nothing otherwise.
        /// </summary>
        public void InterruptAction(ItemDraggable item)
        {
            if (item.CurrentArea != this)
            {
                return;
            }
            item.CurrentArea = null;
            OnActionInterrupted(item);
        }

        private bool AcceptsSize(ItemDraggable item)
        {
            return acceptedSizes == 0 || (acceptedSizes & item.Size) != 0;
        }
    }
}
