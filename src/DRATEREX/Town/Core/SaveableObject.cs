using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class SaveableObject : ObjectInitializer
    {
        public virtual void ApplySaveData(SaveData data) { }
        public virtual SaveData GetSaveData() { return null; }
        public void ToggleObject(ObjectState state, bool withChildren = false) { }
        public List<ActionAreaAttach> GetSaveableAreas() { return null; }
        public int GetSortingLayerValue() { return 0; }
        public int GetOrderInLayer() { return 0; }
        public void SetSortingLayerValueAndOrder(int layerValue, int order) { }
    }
}
