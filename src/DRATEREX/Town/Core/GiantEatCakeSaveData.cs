using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class GiantEatCakeSaveData : SaveData
    {
        public GiantEatCakeSaveData(SaveData data) { }
        public bool isFirstEatCake;
    }
}
