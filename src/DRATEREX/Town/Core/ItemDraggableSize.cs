using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    [Flags]
    public enum ItemDraggableSize { ItemSmall = 1, ItemBig = 2, ItemHuge = 4, Animal = 8 }
}
