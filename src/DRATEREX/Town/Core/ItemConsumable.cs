using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ItemConsumable : ItemDraggable
    {
        public int FoodSVGIndex { set { } }
        public void OnValidate() { }
    }
}
