using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ItemGenerator : MonoBehaviour
    {
        public bool DoGenerate(out ItemDraggable item) { item = null; return false; }
    }
}
