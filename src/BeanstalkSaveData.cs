using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class BeanstalkSaveData : SaveData
    {
        public BeanstalkSaveData(SaveData data) { }
        public bool isFirstCut;
    }
}
