using System;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// How big an item is; areas list the sizes they take as flags.
    /// </summary>
    [Flags]
    public enum ItemDraggableSize { ItemSmall = 1, ItemBig = 2, ItemHuge = 4, Animal = 8 }
}
