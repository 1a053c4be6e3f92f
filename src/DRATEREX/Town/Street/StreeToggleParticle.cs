using System;
using System.Collections;
using System.Collections.Generic;

namespace DRATEREX.Town.Street
{
    // Spelled "Stree..." in CinemaCottonCandyMachine.cs. Namespace choice among DPCommon, Core, Mall and Street.
    public class StreeToggleParticle : UnityEngine.MonoBehaviour
    {
        public void Toggle() { }
    }
}
