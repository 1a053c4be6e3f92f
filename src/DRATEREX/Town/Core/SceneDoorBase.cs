using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class SceneDoorBase : SaveableObjectStatic
    {
        public event Action<bool> OnDoorToggle;
        protected virtual void ToggleDoorVisual(bool on) { }
        protected void SwitchScene(ItemDraggable item, ItemDraggable secondItem) { }   // 2nd parameter type unknown: only null is passed
    }
}
