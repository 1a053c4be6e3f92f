/*
 * An ActionAreaDestroy whose non-destroyable check answers false for every item.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class PetsEggRecycleArea : ActionAreaDestroy
    {
        protected override bool ContainsNonDestroyables(ItemDraggable parent)
        {
            return false;
        }
    }
}
