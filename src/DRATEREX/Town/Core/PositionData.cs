using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public struct PositionData
    {
        public Vector3 position;
        public PositionData(Transform transform) { position = default(Vector3); }
    }
}
