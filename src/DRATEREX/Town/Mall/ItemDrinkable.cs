using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ItemDrinkable : ItemDraggable
    {
        public void Fill(Color color, bool useTween) { }
    }
}
