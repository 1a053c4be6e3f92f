/*
 * Makes a pet placed in this slot poop once it is positioned; other items are positioned as usual
 * with no extra effect.
 */
using UnityEngine;

using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
	public class PetResortLitterBoxArea : ActionAreaAttachSlot
	{
        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            ItemPet itemPet = itemDraggable as ItemPet;
            if(itemPet)
            {
                itemPet.Poop();
            }
        }
    }
}
