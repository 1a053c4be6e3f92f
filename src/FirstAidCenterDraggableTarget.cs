using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterDraggableTarget : MonoBehaviour
    {
        public event Action<Transform> OnItemDragging;
        public DPCommon.DPDrag Drag { get { return null; } }
        public bool IsDragging { get { return false; } }
    }
}
