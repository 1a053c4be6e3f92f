using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An area that holds the items it takes: they join PossessedObjects, are parented under
    /// itemParent and move to their spot; the owner hears each step through the events.
    /// </summary>
    public class ActionAreaAttach : ActionArea
    {
        public event Action<ActionAreaAttach, ItemDraggable> OnItemAttached;
        public event Action<ActionAreaAttach, ItemDraggable> OnItemDetached;
        public event Action<ActionAreaAttach, ItemDraggable> OnItemInPosition;
        /// <summary>
        /// Raised every frame a dragged item this area accepts is over it.
        /// </summary>
        public event Action<ActionAreaAttach, ItemDraggable> OnItemIsHovering;

        /// <summary>
        /// The items held, in arrival order; a scene may list items that start in the area.
        /// </summary>
        [SerializeField]
        protected List<SaveableObject> possessedObjects = new List<SaveableObject>();

        public List<SaveableObject> PossessedObjects { get { return possessedObjects; } }

        /// <summary>
        /// Where held items are parented; the area itself when not set.
        /// </summary>
        [SerializeField]
        protected Transform itemParent;

        /// <summary>
        /// How many items the area holds at most; 0 means no limit.
        /// </summary>
        [SerializeField]
        protected int maxItems;

        /// <summary>
        /// Held items all take the area's sorting order instead of one by height.
        /// </summary>
        [SerializeField]
        protected bool sortAbsoluteInside;

        /// <summary>
        /// Sorting order given to held items (the base order when sorting by height).
        /// </summary>
        [SerializeField]
        protected int itemSortingOrder;

        /// <summary>
        /// The move of each item still on its way to its spot.
        /// </summary>
        protected Dictionary<ItemDraggable, Sequence> itemDraggableSequences = new Dictionary<ItemDraggable, Sequence>();

        /// <summary>
        /// Items listed in the scene as already held belong to the area from the start.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            foreach (SaveableObject held in possessedObjects)
            {
                ((ItemDraggable)held).CurrentArea = this;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (Sequence sequence in itemDraggableSequences.Values)
            {
                sequence.Kill();
            }
        }

        public bool IsAreaFull()
        {
            return maxItems > 0 && possessedObjects.Count >= maxItems;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && !IsAreaFull();
        }

        public override void OnItemHovering(ItemDraggable itemDraggable)
        {
            base.OnItemHovering(itemDraggable);
            if (OnItemIsHovering != null)
            {
                OnItemIsHovering(this, itemDraggable);
            }
        }

        /// <summary>
        /// Takes the item at once, without a tween, at the given position.
        /// </summary>
        public void ForceTriggerAction(ItemDraggable item, Vector2 position)
        {
            TriggerAction(item, false, position);
        }

        protected override void OnActionTriggered(ItemDraggable item)
        {
            base.OnActionTriggered(item);
            possessedObjects.Add(item);
            if (OnItemAttached != null)
            {
                OnItemAttached(this, item);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable item)
        {
            base.OnActionInterrupted(item);
            Sequence sequence;
            if (itemDraggableSequences.TryGetValue(item, out sequence))
            {
                itemDraggableSequences.Remove(item);
                sequence.Kill();
            }
            possessedObjects.Remove(item);
            if (OnItemDetached != null)
            {
                OnItemDetached(this, item);
            }
        }

        /// <summary>
        /// Parents the item under itemParent and moves it to the drop point (or the desired
        /// position), kept inside the area.
        /// </summary>
        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            itemDraggable.transform.SetParent(ItemParent);
            Vector2 target = GetItemTargetPosition(itemDraggable.transform.position, desiredPosition);
            SortInArea(itemDraggable, target);
            MoveItem(itemDraggable, ToLocal(itemDraggable, target), useTween);
        }

        public override void ToggleArea(ObjectState state, bool withChildren = true)
        {
            base.ToggleArea(state, withChildren);
            if (withChildren)
            {
                foreach (SaveableObject held in possessedObjects)
                {
                    held.ToggleObject(state, true);
                }
            }
        }

        /// <summary>
        /// Gives the item this area's sorting: lower items are drawn in front unless sortAbsoluteInside.
        /// </summary>
        public void SortInArea(ItemDraggable item, Vector2 position)
        {
            int order = sortAbsoluteInside ? itemSortingOrder : itemSortingOrder - Mathf.RoundToInt(position.y * 10f);
            item.SetSortingLayerValueAndOrder(item.GetSortingLayerValue(), order);
        }

        /// <summary>
        /// The spot for an item dropped at position: the desired position when one is given.
        /// </summary>
        protected Vector2 GetItemTargetPosition(Vector2 position, Vector2? desiredPosition)
        {
            return desiredPosition ?? position;
        }

        /// <summary>
        /// How far an animal's pivot sits above its feet, so its feet land on the target.
        /// </summary>
        protected Vector2 GetAnimalTargetPositionOffset(ItemDraggable item)
        {
            Collider2D body = item.GetComponent<Collider2D>();
            if (!(item is Animal) || body == null)
            {
                return Vector2.zero;
            }
            return new Vector2(0f, item.transform.position.y - body.bounds.min.y);
        }

        /// <summary>
        /// Where held items are parented.
        /// </summary>
        protected Transform ItemParent
        {
            get { return itemParent != null ? itemParent : transform; }
        }

        /// <summary>
        /// A world point in the item's parent space, keeping the item's depth.
        /// </summary>
        protected static Vector3 ToLocal(ItemDraggable item, Vector2 worldPosition)
        {
            Transform parent = item.transform.parent;
            Vector3 world = new Vector3(worldPosition.x, worldPosition.y, item.transform.position.z);
            return parent != null ? parent.InverseTransformPoint(world) : world;
        }

        /// <summary>
        /// Moves the item to a point of its parent's space, at once or tweened, then reports it in position.
        /// </summary>
        protected void MoveItem(ItemDraggable item, Vector3 localTarget, bool useTween)
        {
            if (!useTween)
            {
                item.transform.localPosition = localTarget;
                ItemArrived(item);
                return;
            }
            Transform parent = item.transform.parent;
            Vector3 worldTarget = parent != null ? parent.TransformPoint(localTarget) : localTarget;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(item.transform.DOLocalMove(localTarget, ItemTweener.GetMoveTime(item.transform.position, worldTarget)));
            sequence.OnComplete(() =>
            {
                itemDraggableSequences.Remove(item);
                ItemArrived(item);
            });
            itemDraggableSequences[item] = sequence;
        }

        private void ItemArrived(ItemDraggable item)
        {
            OnItemPositioned(item);
            if (item.CurrentArea == this && OnItemInPosition != null)
            {
                OnItemInPosition(this, item);
            }
        }
    }
}
