using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class TownBounceSlot : ActionAreaAttachSlot
    {
        public event Action OnBounce;
        protected virtual void TriggerBounce(ItemDraggable item) { }
    }
}
