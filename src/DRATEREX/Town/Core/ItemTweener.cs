using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public static class ItemTweener
    {
        public static float GetMoveTime(Vector3 from, Vector3 to) { return 0; }
    }
}
