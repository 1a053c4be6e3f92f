using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ActionAreaLink : ActionArea
    {
        public event Action OnLinkTriggered;
    }
}
