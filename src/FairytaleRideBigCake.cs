using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideBigCake : ItemDraggable
    {
        public static event Action<bool> OnDragStateChange;
        public bool IsUnlocked { get { return false; } }
        public void UnlockCake() { }
    }
}
