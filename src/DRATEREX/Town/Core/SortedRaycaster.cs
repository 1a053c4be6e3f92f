using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public static class SortedRaycaster
    {
        public static bool RaycastForwardUnsorted<T>(Vector3 position, int layerMask, out List<T> results) { results = null; return false; }
    }
}
