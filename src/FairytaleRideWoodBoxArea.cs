/*
 * While an item sits in the wood box slot, the linked item area is inactive and hidden, and an
 * effect is played. Interrupting the item's action reactivates the area.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideWoodBoxArea : ActionAreaAttachSlot
    {
        [SerializeField]
        private ActionAreaAttach itemArea;
        [SerializeField]
        private EffectController effect;

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            itemArea.ToggleArea(ObjectState.InActiveAndHiding);
            effect.Play();
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            itemArea.ToggleArea(ObjectState.Active);
        }
    }
}
