using System.Collections.Generic;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Destroys what it takes once it is positioned (with everything it holds). Items carrying
    /// an animal or a pet are refused.
    /// </summary>
    public class ActionAreaDestroy : ActionAreaAttachSlot
    {
        private readonly List<ItemDraggable> destroyingObjects = new List<ItemDraggable>();

        public ActionAreaDestroy()
        {
            maxItems = 0;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && !ContainsNonDestroyables(item);
        }

        /// <summary>
        /// True when the item is, or holds at any depth, an animal or a pet.
        /// </summary>
        protected virtual bool ContainsNonDestroyables(ItemDraggable parent)
        {
            if (parent is Animal || parent is ItemPet)
            {
                return true;
            }
            foreach (ActionAreaAttach area in parent.GetSaveableAreas())
            {
                foreach (SaveableObject held in area.PossessedObjects)
                {
                    if (held is ItemDraggable heldItem && ContainsNonDestroyables(heldItem))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Marks the item as going for good: the scene no longer keeps it.
        /// </summary>
        protected void RecordDestroyingObject(ItemDraggable item)
        {
            if (!destroyingObjects.Contains(item))
            {
                destroyingObjects.Add(item);
                LocalSceneManager.Instance.NotifyOrphanItem(item, false);
            }
        }

        protected override void OnItemPositioned(ItemDraggable item)
        {
            base.OnItemPositioned(item);
            RecordDestroyingObject(item);
            InterruptAction(item);
            destroyingObjects.Remove(item);
            Destroy(item.gameObject);
        }
    }
}
