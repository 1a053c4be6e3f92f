using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class DataStatistics
    {
        public DataStatistics(int capacity) { }
        public void Append(float value) { }
        public float Average() { return 0; }
        public void Clear() { }
    }
}
