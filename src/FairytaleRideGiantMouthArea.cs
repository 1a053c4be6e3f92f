/*
 * A mouth slot that refuses big cakes that are already unlocked and sets every item it accepts to
 * inactive after the base handling.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideGiantMouthArea : ActionAreaAttachSlot
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            bool result = base.CanItemTriggerArea(item, ignoreActiveStatus);
            if (result == false)
            {
                return false;
            }
            FairytaleRideBigCake cake = item as FairytaleRideBigCake;
            if (cake != null)
            {
                // The result is already true at this point, so a cake passes only while it is
                // still locked; items that are not cakes fall back to the base rule.
                return cake.IsUnlocked == false && result;
            }
            return result;
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);
            itemDraggable.ToggleObject(ObjectState.InActive);
        }
    }
}
