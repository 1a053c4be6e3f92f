using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public static class TownLoader
    {
        public static bool IsLoading() { return false; }
    }
}
