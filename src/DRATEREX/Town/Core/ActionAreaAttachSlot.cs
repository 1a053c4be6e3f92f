using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An attach area with one spot: it holds one item at slotAttachPoint.
    /// </summary>
    public class ActionAreaAttachSlot : ActionAreaAttach
    {
        /// <summary>
        /// The spot held items go to; without it, the area itself.
        /// </summary>
        [SerializeField]
        protected Transform slotAttachPoint;

        public ActionAreaAttachSlot()
        {
            maxItems = 1;
        }

        public bool IsSlotTaken()
        {
            return possessedObjects.Count > 0;
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            itemDraggable.transform.SetParent(ItemParent);
            Vector2 target = slotAttachPoint != null ? slotAttachPoint.position : transform.position;
            target += GetAnimalTargetPositionOffset(itemDraggable);
            SortInArea(itemDraggable, target);
            if (useTween)
            {
                StartPositionItemSequence(itemDraggable, target);
            }
            else
            {
                MoveItem(itemDraggable, ToLocal(itemDraggable, target), false);
            }
        }

        /// <summary>
        /// Tweens the item to a world position; OnItemPositioned and OnItemInPosition follow on arrival.
        /// The move is in itemDraggableSequences[item] meanwhile.
        /// </summary>
        protected virtual void StartPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition)
        {
            MoveItem(itemDraggable, ToLocal(itemDraggable, targetPosition), true);
        }

        /// <summary>
        /// Tweens the item to a position in its parent's space, as StartPositionItemSequence does.
        /// </summary>
        protected void StartLocalPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition)
        {
            MoveItem(itemDraggable, new Vector3(targetPosition.x, targetPosition.y, itemDraggable.transform.localPosition.z), true);
        }
    }
}
