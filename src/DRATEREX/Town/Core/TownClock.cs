using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class TownClock : SaveableObjectStatic
    {
        protected Transform hourHand;
        protected Transform minuteHand;
    }
}
