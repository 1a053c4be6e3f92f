using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DPCommon
{
    // Name invented (only the extension methods are called); namespace choice among DPCommon,
    // DRATEREX.Town.Core, DRATEREX.Town.Pets, UnityEngine and the enclosing namespaces.
    public static class Vector3Extensions
    {
        public static Vector3 CopyChangeY(this Vector3 v, float y) { return v; }
        public static Vector3 CopyChangeZ(this Vector3 v, float z) { return v; }
    }
}
