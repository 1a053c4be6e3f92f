using System;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An animal's hand: holds one item of the accepted sizes.
    /// </summary>
    public class ActionAreaAnimalHandSlot : ActionAreaAttachSlot
    {
        public ItemDraggableSize AcceptedItemSizes { set { acceptedSizes = value; } }

        /// <summary>
        /// Lets go of the item, which lands on the area under it (another hand excepted) or stays free.
        /// </summary>
        public void RedirectCurrentItem(ItemDraggable item)
        {
            InterruptAction(item);
            item.TryToAttach(new List<Type> { GetType() }, null, true);
        }
    }
}
