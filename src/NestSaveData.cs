using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class NestSaveData : SaveData
    {
        public NestSaveData(SaveData data) { }
        public int EggCount;
        public float TimeStamp;
    }
}
