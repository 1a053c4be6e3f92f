/*
 * Bake slot rule: a cupcake mould tool is accepted only if the base rule allows it and it holds
 * neither a cupcake nor a cupcake mould; other items follow the base rule.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class PetResortOvenBakeCakeArea : ActionAreaCook
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            bool result = base.CanItemTriggerArea(item, ignoreActiveStatus);
            PetsResortCupcakeMoldTool cake = item as PetsResortCupcakeMoldTool;
            if(cake)
            {
                result = result && !(cake.HaveCupCake || cake.HaveCupCakeMold);
            }
            return result;
        }
    }
}
